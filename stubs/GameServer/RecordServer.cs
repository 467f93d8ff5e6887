// Stands in for the game's web server at SaveInServer.SiteAddress: insertRecord.aspx and
// getRecords.aspx as SaveInServer sends them, data and replies through the game's Encryptor,
// everything kept in memory. A wrong p is refused with 403.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class RecordServer
{
    class Player
    {
        public string DeviceId;
        public string Name = string.Empty;
        public bool Scored;
        public int BestScore;
        public int BestMeter;
        public int TotalMeter;
        public List<int> Delivered = new List<int>();
    }

    class Award
    {
        public int ID;
        public int Amount;
        public string Desc;
    }

    public int Port;
    /// <summary>The address to put in SaveInServer.SiteAddress: http://127.0.0.1:Port/.</summary>
    public string SiteAddress { get { return "http://127.0.0.1:" + Port + "/"; } }

    /// <summary>The right p, as the game sends it; taken when the server is made.</summary>
    private string pass = SaveInServer.PassForSite;
    private HttpListener listener;
    private List<Player> players = new List<Player>();
    private List<Award> awards = new List<Award>();

    /// <summary>Listens on 127.0.0.1 (and localhost) at port; 0 picks a free port.</summary>
    public void Start(int port)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        Thread thread = new Thread(Listen);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    /// <summary>Gives an award to every device that has not had it delivered yet.</summary>
    public void GiveAward(int id, int amount, string desc)
    {
        lock (players)
            awards.Add(new Award { ID = id, Amount = amount, Desc = desc });
    }

    private void Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            int status = 200;
            string reply = string.Empty;
            try
            {
                lock (players)
                    status = Answer(context.Request, out reply);
            }
            catch (Exception error)
            {
                status = 500;
                reply = error.Message;
            }
            try
            {
                context.Response.StatusCode = status;
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The server was stopped, or the game went away, while it answered.
            }
        }
    }

    private int Answer(HttpListenerRequest request, out string reply)
    {
        reply = string.Empty;
        Dictionary<string, string> query = Fields(request.RawUrl.Contains('?') ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : string.Empty, false);
        string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> form = Fields(text, true);
        string page = request.Url.AbsolutePath.TrimStart('/');
        string action = page == "getRecords.aspx" ? Get(query, "Action") : Get(form, "action");
        string p = page == "getRecords.aspx" ? Get(query, "p") : Get(form, "p");
        // The site's root page answers anyone: the game asks it to check the connection.
        if (page == string.Empty)
            return 200;
        if (p != pass)
            return 403;
        string deviceId = Encryptor.Decrypt(Get(form, "PV")).Split(';')[0];
        Player player = players.Find(x => x.DeviceId == deviceId);
        if (player == null)
        {
            player = new Player { DeviceId = deviceId };
            players.Add(player);
        }
        string data = form.ContainsKey("data") ? Encryptor.Decrypt(form["data"]) : string.Empty;
        string result = string.Empty;
        switch (page + " " + action)
        {
            case "insertRecord.aspx InsertScore":
                string[] score = data.Split(';');
                player.BestScore = int.Parse(score[0]);
                player.BestMeter = int.Parse(score[1]);
                player.TotalMeter = int.Parse(score[2]);
                player.Scored = true;
                break;
            case "insertRecord.aspx NextMeter":
                Player next = players.Where(x => x.Scored && x.BestMeter > player.BestMeter).OrderBy(x => x.BestMeter).FirstOrDefault();
                if (next != null)
                    result = next.BestMeter + ";" + next.Name;
                break;
            case "insertRecord.aspx Profile":
                player.Name = data.Split(';')[0];
                break;
            case "insertRecord.aspx HistoryBuy":
                break;
            case "insertRecord.aspx AwardsDeliverGet":
                player.Delivered.Add(int.Parse(data));
                break;
            case "getRecords.aspx Award":
                Award award = awards.Find(x => !player.Delivered.Contains(x.ID));
                if (award != null)
                    result = award.ID + ";" + award.Amount + ";" + award.Desc;
                break;
            case "getRecords.aspx Score":
            case "getRecords.aspx BestMeter":
            case "getRecords.aspx TotalMeter":
                result = Rows(action, int.Parse(Get(query, "From")), int.Parse(Get(query, "To")));
                break;
            case "getRecords.aspx currentScore":
            case "getRecords.aspx currentBestMeter":
            case "getRecords.aspx currentTotalMeter":
                string ranked = action.Substring("current".Length);
                int rank = Ranked(ranked).IndexOf(player) + 1;
                int around = int.Parse(Get(query, "BeforAfter"));
                if (rank > 0)
                    result = Rows(ranked, Math.Max(1, rank - around), rank + around);
                break;
            default:
                return 404;
        }
        if (result != string.Empty)
            reply = Encryptor.Encrypt(result);
        return 200;
    }

    /// <summary>The scored players best first, by BestScore, BestMeter or TotalMeter.</summary>
    private List<Player> Ranked(string by)
    {
        Func<Player, int> value = Value(by);
        return players.Where(x => x.Scored).OrderByDescending(value).ToList();
    }

    private Func<Player, int> Value(string by)
    {
        if (by == "Score")
            return x => x.BestScore;
        if (by == "BestMeter")
            return x => x.BestMeter;
        return x => x.TotalMeter;
    }

    /// <summary>Ranks from..to (1-based, inclusive) as "rank;name;value;deviceId" joined by "|".</summary>
    private string Rows(string by, int from, int to)
    {
        List<Player> ranked = Ranked(by);
        Func<Player, int> value = Value(by);
        List<string> rows = new List<string>();
        for (int rank = from; rank <= to && rank <= ranked.Count; rank++)
        {
            Player x = ranked[rank - 1];
            rows.Add(rank + ";" + x.Name + ";" + value(x) + ";" + x.DeviceId);
        }
        return string.Join("|", rows);
    }

    private static Dictionary<string, string> Fields(string text, bool form)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = pair.IndexOf('=');
            string name = equals < 0 ? pair : pair.Substring(0, equals);
            string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
            // A form is url-encoded ('+' is a space); the query is the game's text as it wrote it.
            fields[name] = form ? WebUtility.UrlDecode(value) : Uri.UnescapeDataString(value);
        }
        return fields;
    }

    private static string Get(Dictionary<string, string> fields, string name)
    {
        string value;
        fields.TryGetValue(name, out value);
        return value ?? string.Empty;
    }
}
