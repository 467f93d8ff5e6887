// Runs the stand-in for the game's web server: dotnet run --project stubs/GameServer
//   [--port N] [--award ID;AMOUNT;DESC]...   (port 1202 by default; runs until killed)
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        RecordServer server = new RecordServer();
        int port = 1202;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
                port = int.Parse(args[i + 1]);
            else if (args[i] == "--award")
            {
                string[] award = args[i + 1].Split(';');
                server.GiveAward(int.Parse(award[0]), int.Parse(award[1]), award[2]);
            }
        }
        server.Start(port);
        Console.WriteLine("Game server stand-in listening on " + server.SiteAddress);
        Thread.Sleep(Timeout.Infinite);
    }
}
