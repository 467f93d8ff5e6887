/*
 * A singleton that sends and fetches game data over HTTP with Unity's WWW class. Each public
 * method starts a coroutine that waits for the request and then raises one of its events. Posts go
 * to insertRecord.aspx with fields data, p, PV and action, where data and PV (the device
 * identifier and CurrentGame.Version joined by ';') pass through Encryptor.Encrypt. Reads go to
 * getRecords.aspx with action and p in the query, and replies pass through Encryptor.Decrypt. With
 * DontDestroy set the instance survives scene loads, so handlers stay attached until a Clear
 * method drops them.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class SaveInServer : MonoBehaviour
{
    public event DoneCheck OnDoneCheck;
    public event DoneUploadProfileDelegate OnDoneUploadProfile;
    public event GetProfileDelegate OnGetProfile;
    public event GetAwardDelegate OnGetAward;
    public event DonePublicData OnDonePublicData;
    public event delegateGetRecords OnGetRecords;
    public event delegateGetChat OnGetChat;
    public event delegateSendChat OnSendChat;
    public event delegateGetProfileUser OnGetProfileUser;
    public bool DontDestroy = true;
    public static SaveInServer Instance;
    public string SiteAddress = "http://localhost:1202/";

    /// <summary>
    /// Computed once when the class is first used; it is sent as the p form field or query
    /// parameter with every request.
    /// </summary>
    public static string PassForSite = Encryptor.Encode("YOUR_SITE_PASSWORD");

    /// <summary>
    /// With DontDestroy, a second copy destroys its own GameObject and returns, so Instance keeps
    /// the first; without it, each new copy replaces Instance.
    /// </summary>
    public void Awake()
    {
        if (DontDestroy)
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }
        Instance = this;
    }

    /// <summary>
    /// Sends the profile as last saved to PlayerPrefs, not any unsaved copy in memory.
    /// </summary>
    public void SaveProfileOnServer()
    {
        Profile pro = new Profile();
        pro.Relaod();
        StartCoroutine(SendProfile(pro.ToString(), PassForSite, UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, "Profile"));
    }

    public void SaveProfileOnServer(Profile Pro)
    {
        StartCoroutine(SendProfile(Pro.ToString(), PassForSite, UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, "Profile"));
    }
    System.Collections.IEnumerator SendProfile(string data, string p, string PV, string action)
    {
        var form = new WWWForm();
        form.AddField("data",Encryptor.Encrypt(data),System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV",Encryptor.Encrypt( PV));
        form.AddField("action", action);
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
        // The profile is reloaded after the reply, so the flag is written onto whatever is saved
        // at that moment. A failed request stores SendToServer = true and success stores false.
        Profile objPro = new Profile();
        objPro.Relaod();
        if (!string.IsNullOrEmpty(w.error))
        {
            objPro.SendToServer = true;
            objPro.Save();
            if (this.OnDoneUploadProfile != null)
            {
                this.OnDoneUploadProfile(new UploadEventArgsProfile() { Success = false, ErrorMessage = w.error });
            }
        }
        else
        {
            objPro.SendToServer = false;
            objPro.Save();
            if (this.OnDoneUploadProfile != null)
            {
                this.OnDoneUploadProfile(new UploadEventArgsProfile() { Success = true });
            }
        }
    }

    public void SaveBuyGem()
    {
        HistoryBuy hisBu = new HistoryBuy();
        hisBu.Relaod();
        // When PDC is null, a new PublicDataControl is built and reloaded before GetGemReal is
        // read.
        if(PublicDataControl.PDC==null)
        {
            PublicDataControl pdc=new PublicDataControl();
            pdc.Reload();
        }
        // The history string and the gem value are joined by ";;;", for example "h;False" and 25
        // give "h;False;;;25".
        string serial = hisBu.ToString()+";;;"+PublicDataControl.PDC.GetGemReal().ToString() ;
        StartCoroutine(SendDataHistoryBuy(serial, PassForSite, UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, "HistoryBuy"));
    }

    System.Collections.IEnumerator SendDataHistoryBuy(string data, string p, string PV, string action)
    {
        var form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(data), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt( PV));
        form.AddField("action", action);
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
        HistoryBuy hist=new HistoryBuy();
        hist.Relaod();
        // Here success stores SendToServer = true and an error stores false; no event is raised
        // either way.
        if (string.IsNullOrEmpty(w.error))
        {
            hist.SendToServer = true;
            hist.Save();
        }
        else
        {
            hist.SendToServer = false;
            hist.Save();
        }

    }

    public void GetAward()
    {
        string Request = SiteAddress + string.Format("getRecords.aspx?Action={0}&p={1}", "Award", PassForSite);
        var form = new WWWForm();
        form.AddField("PV", Encryptor.Encrypt(UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version));
        WWW www = new WWW(Request, form);
        StartCoroutine(WaitForRequestAward(www));
    }

    /// <summary>
    /// Expects a decrypted reply of "id;amount;desc", so "3;50;x" gives ID 3, Amount 50, Desc "x"
    /// and Consume false. An empty reply ends the coroutine with no event, and a decrypted empty
    /// string raises OnGetAward(true, null).
    /// </summary>
    System.Collections.IEnumerator WaitForRequestAward(WWW www)
    {
        yield return www;
        Award aw=null;
        if (www.error == null)
        {
            if (string.IsNullOrEmpty(www.text))
                yield break;
            string ret = Encryptor.Decrypt(www.text);
            if (ret != string.Empty)
            {
                aw = new Award();
                string[] sp = ret.Split(';');
                aw.ID = int.Parse(sp[0]);
                aw.Amount = int.Parse(sp[1]);
                aw.Desc = sp[2];
                aw.Consume = false;
            }
            if (OnGetAward != null)
            {
                OnGetAward(true,aw);
            }
        }
        else
        {            
            if (OnGetAward != null)
            {
                OnGetAward(false, null);
            }
        }
    }
    public void SendData(string data, string action)
    {
        StartCoroutine(SendPublicData(data, PassForSite, UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version, action));
    }
  
    System.Collections.IEnumerator SendPublicData(string data, string p, string PV, string action)
    {
        var form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(data), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt( PV));
        form.AddField("action", action);
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
        // On success the raw reply text is passed undecrypted, with the action so that one handler
        // can tell requests apart.
        if (w.error == null)
        {
            if (OnDonePublicData != null)
            {
                OnDonePublicData(new UploadEventArgs() { Success = true, ErrorMessage = string.Empty }, action, w.text);
            }
        }
        else
        {
            if (OnDonePublicData != null)
            {
                OnDonePublicData(new UploadEventArgs() { Success = false, ErrorMessage = w.error }, action, string.Empty);
            }
        }
    }

    /// <summary>
    /// The parameter hides the SiteAddress field, so the check fetches the given page; any
    /// non-empty error reports false.
    /// </summary>
    public void CheckInternetConnection(string SiteAddress = "http://google.com")
    {
        StartCoroutine(GetInternetConnection(SiteAddress));
    }

    IEnumerator GetInternetConnection(string SiteAddress)
    {
        WWW www = new WWW(SiteAddress);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            if (this.OnDoneCheck != null)
            {
                this.OnDoneCheck(false);
            }
        }
        else
        {
            if (this.OnDoneCheck != null)
            {
                this.OnDoneCheck(true);
            }
        }
    }

    public void SendDelivary(int a_id)
    {
        StartCoroutine(SendDelivary(a_id, PassForSite, UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version));
    }

    /// <summary>
    /// Posts the award id under action "AwardsDeliverGet"; the reply is awaited but not checked,
    /// and no event follows.
    /// </summary>
    private IEnumerator SendDelivary(int a_id, string p, string PV)
    {
        var form = new WWWForm();
        form.AddField("data", Encryptor.Encrypt(a_id.ToString()), System.Text.Encoding.UTF8);
        form.AddField("p", p);
        form.AddField("PV", Encryptor.Encrypt(PV));
        form.AddField("action", "AwardsDeliverGet");
        WWW w = new WWW(SiteAddress + "insertRecord.aspx", form);
        yield return w;
    }
    

    /// <summary>
    /// From and To go in the query string; GetCurrentRecords sends BeforAfter instead, and both end
    /// in WaitForRequestGetRecords.
    /// </summary>
    public void GetRecords(int From, int To, string action)
    {
        string Request = SiteAddress + string.Format("getRecords.aspx?Action={0}&p={1}&From={2}&To={3}", action, PassForSite, From, To);
        var form = new WWWForm();
        form.AddField("PV", Encryptor.Encrypt(UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version));
        WWW www = new WWW(Request, form);
        StartCoroutine(WaitForRequestGetRecords(www, action));
    }

    public void GetCurrentRecords(int beforAfter, string action)
    {
        string Request = SiteAddress + string.Format("getRecords.aspx?Action={0}&p={1}&BeforAfter={2}", action, PassForSite, beforAfter);
        var form = new WWWForm();
        form.AddField("PV", Encryptor.Encrypt(UnityEngine.SystemInfo.deviceUniqueIdentifier + ";" + CurrentGame.Version));
        WWW www = new WWW(Request, form);
        StartCoroutine(WaitForRequestGetRecords(www, action));
    }

    IEnumerator WaitForRequestGetRecords(WWW www,string action)
    {
        yield return www;
        string lst = string.Empty;
        if (www.error == null)
        {
        	// A blank reply gives Records as an empty string with Success true, while a request
        	// error gives Records null.
        	if (!www.text.IsNullEmptyWhiteSpace() ) 
        	{
        		lst = Encryptor.Decrypt(www.text);
        	}
            if (OnGetRecords != null)
            {
                OnGetRecords(new UploadEventArgs { ErrorMessage = string.Empty, Success = true }, lst,action);
            }
        }
        else
        {
            if (OnGetRecords != null)
            {
                OnGetRecords(new UploadEventArgs { ErrorMessage = www.error, Success = false }, null,action);
            }
        }
    }
    /// <summary>
    /// Drops every subscriber of all nine events at once; the two methods below clear a single
    /// event each.
    /// </summary>
    public void ClearAllEvents()
    {
        OnDoneUploadProfile = null;
        OnDoneCheck = null;
        OnGetProfile = null;
        OnGetAward = null;
        OnDonePublicData = null;
        OnGetRecords = null;
        OnGetChat = null;
        OnSendChat = null;
        OnGetProfileUser = null;
    }
    public void ClearDoneUploadProfileEvent()
    {
        OnDoneUploadProfile = null;
    }
    public void ClearDonePublicDataEvent()
    {
        OnDonePublicData =null;
    }
    /// <summary>
    /// Nested delegate types, so code outside this class names them through SaveInServer, for
    /// example SaveInServer.DoneCheck.
    /// </summary>
    public delegate void CheckConnectToInternet(bool Success);
    public delegate void DoneCheck(bool Success);
    public delegate void DoneUploadProfileDelegate(UploadEventArgsProfile e);
    public delegate void GetProfileDelegate(Profile p, string UserInfromation,bool Success);
    public delegate void GetAwardDelegate(bool Success,Award  aw);
    public delegate void DonePublicData(UploadEventArgs e,string action,string ReturnValue);
    public delegate void delegateGetRecords(UploadEventArgs e, string Records,string action);
    public delegate void delegateGetChat(UploadEventArgs e, string Records, string Data);
    public delegate void delegateSendChat(UploadEventArgs e,int idRecord, string Records);
    public delegate void delegateGetProfileUser(UploadEventArgs e, string Data);
}
