/*
 * Runs the main scene from menu to gameplay. Awake makes sure PublicDataControl exists and starts
 * looping menu music. Start wires buttons, animation events and SaveInServer callbacks, credits
 * any pending gem award and syncs the local score history with the server. Play starts the intro
 * animation, whose events later unpause the environment and show the play UI. The same object
 * serves the leaderboard tabs, the ride showcase with buying and choosing a ride, and pause,
 * continue, replay, home, sound settings and gem-to-coin conversion, with Time.timeScale and two
 * mixer parameters carrying the paused state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class mainEvents : MonoBehaviour {

    /// <summary>
    /// Assigned in Start rather than Awake and cleared in OnDestroy, so it stays unset until this
    /// object's Start has run.
    /// </summary>
    public static mainEvents Instance;

    public Scale CurrentScale;
    public GameObject JavadPlayer;
    public Vector3 JavadPlayerLocation;
    public GameObject Javad;
    public ShadowControl JavadShadow;
    public GameObject TasbihJavad;
    public Animator JavadAnim;
    public GameObject PrideStart;
    public GameObject ShowRidesLocation;

    [Header("UI")]
    public GameObject UICoinGem;
    public GameObject UIPlay;
    public Button btnStart;
    public GameObject UIMenu;
    public GameObject UIRides;
    public Button btnNextRide;
    public Button btnPrevRide;
    [Header("Rides")]
    int currentRide;
    public RideInformation[] RidesShow;
    public Text txtPrice;
    /// <summary>
    /// The instantiated model of the ride on display. createRideShow destroys it and replaces it
    /// each time the ride changes.
    /// </summary>
    GameObject ridePointer;
    public TextAnimation txtDescription;
    public GameObject PricePanel;
    public Button btnBuy;
    public Toggle tglUse;

    [Header("Animator")]
    public Animator CameraAnim;
    /// <summary>
    /// Alternates between 2 and 3 in ChangeCamera and is written to the camera Animator's "Action"
    /// integer.
    /// </summary>
    int activeCamera = 2;

    [Header("Score Controls")]
    public Tabs tbScore;
    public GridView GVCurrentUserScore;
    public GridView GVScore;
    public GridView GVCurrentUserBestMeter;
    public GridView GVBestMeter;
    public GridView GVCurrentUserTotalMeter;
    public GridView GVTotalMeter;
    /// <summary>
    /// These three flags record whether the current user's grid for the Score, BestMeter and
    /// TotalMeter tabs has been filled. They are set on a successful response and reset when the
    /// user leaves that tab, so GetRecords asks for the user's own rows once per tab visit.
    /// </summary>
    bool currentScore = false;
    bool currentBestMeter = false;
    bool currentTotalMeter = false;
    /// <summary>
    /// Passed unchanged to SaveInServer.GetCurrentRecords for every tab.
    /// </summary>
    public int BeforAfterCurrent=0;

    [Header("Audio")]
    public Toggle[] SoundControls;
    public UnityEngine.Audio.AudioMixer MasterGroup;
    public AudioClip MenuMusic;
    public AudioClip Transitoion;
    public AudioClip PlayMusic;
    AudioSource music;
    /// <summary>
    /// 0 while menu music plays. Play sets it to 1 once the transition clip starts, and Update then
    /// looks for the clip's end.
    /// </summary>
    byte stateMusic;

    public GameObject NextRecordMeter;
    public Text txtNextMeterCaption;
    public Text txtNextMeter;
    public GameObject NextRecordMeterInPlay;
    public Text txtNextMeterInPlay;
    public Text txtNextMeterInPlayCaption;
    /// <summary>
    /// -1 when no higher record is known. Otherwise it holds the meter value parsed from the
    /// server's NextMeter reply.
    /// </summary>
    public int NextMeter = -1;

    // Use this for initialization
    public void Awake()
    {
        // Runs before Start subscribes this object's handlers to SaveInServer events.
        SaveInServer.Instance.ClearAllEvents();

        // A new PublicDataControl is built and reloaded only when none exists yet. The new
        // instance is not stored here, and later code reads PublicDataControl.PDC directly.
        if (PublicDataControl.PDC == null)
        {
            PublicDataControl pdc = new PublicDataControl();
            pdc.CurrentScale = CurrentScale;
            pdc.Reload();
        }

        // The AudioSource on this GameObject plays the menu music in a loop until Play switches
        // clips.
        music = GetComponent<AudioSource>();
        stateMusic = 0;
        music.clip = MenuMusic;
        music.Play();
        music.loop = true;
    }

    public void Start()
    {
        SceneAndWindowController.Instance.ShowWindowInRoot = true;

        Instance = this;

        btnStart.onClick.AddListener(() => { Play(); });

        // Each animator reports string parameters through AnimationEvents, and the handlers below
        // switch on that string.
        CameraAnim.gameObject.GetComponent<AnimationEvents>().OnExecuteAnimationEvent += new AnimationEvents.ExecuteAnimationEvent(Camera_OnExecuteAnimationEvent);
        PrideStart.GetComponent<AnimationEvents>().OnExecuteAnimationEvent += new AnimationEvents.ExecuteAnimationEvent(Pride_OnExecuteAnimationEvent);
        JavadPlayer.GetComponent<AnimationEvents>().OnExecuteAnimationEvent += new AnimationEvents.ExecuteAnimationEvent(JavadPlayer_OnExecuteAnimationEvent);

        btnPrevRide.onClick.AddListener(() => PrevRide());
        btnNextRide.onClick.AddListener(() => NextRide());
        // Every ride reloads its saved state here, so createRideShow sees the current Buy and Use
        // flags.
        foreach (var item in RidesShow)
        {
            item.Reload();
        }

        tglUse.onValueChanged.AddListener(delegate (bool v) { UseChangeValue(v); });
        btnBuy.onClick.AddListener(delegate () { BuyRide(); });

        SceneAndWindowController.Instance.OnEscape += new SceneAndWindowController.Escape(SWOnEscape);

        SaveInServer.Instance.OnGetAward += new SaveInServer.GetAwardDelegate(Instance_OnGetAward);
        SaveInServer.Instance.OnDonePublicData += new SaveInServer.DonePublicData(Instance_OnDonePublicData);

        SaveInServer.Instance.OnGetRecords += new SaveInServer.delegateGetRecords(Instance_OnGetRecords);

        // A locally stored award that is unconsumed and has a positive amount is credited as gems,
        // marked consumed and saved, and its ID is reported to the server. Instance_OnGetAward
        // applies the same steps to the award that GetAward fetches next.
        Award a = new Award();
        a.Relaod();
        if (!a.Consume && a.Amount > 0)
        {
            PublicDataControl.PDC.AddGem(a.Amount);
            PublicDataControl.PDC.Save();
            ShowCG.Instance.Refresh();
            a.Consume = true;
            a.Save();
            SaveInServer.Instance.SendDelivary(a.ID);

            MSGBox.Instance.Show(string.Format("به شما {0} جم بابت {1} تعلق گرفت", a.Amount, a.Desc));
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() => { SceneAndWindowController.Instance.HideActiveWindow(); });
        }
        SaveInServer.Instance.GetAward();

        // History the server has not confirmed is sent as "BestScore;BestMeter;TotalMeter", for
        // example "1200;340;5000". A successful InsertScore then requests NextMeter in
        // Instance_OnDonePublicData, so both branches end with a NextMeter request.
        History h = new History();
        h.Reload();
        if (!h.SaveInServer){
            SaveInServer.Instance.SendData(string.Format("{0};{1};{2}", h.BestScore, h.BestMeter, h.TotalMeter), "InsertScore");
        }
        else
        {
            SaveInServer.Instance.SendData(string.Empty, "NextMeter");
        }
        

        HistoryBuy hb = new HistoryBuy();
        hb.Relaod();
        // Gem purchase history is uploaded again while SendToServer is still false.
        if (!hb.SendToServer)
        {
            SaveInServer.Instance.SaveBuyGem();


        }

        // Each fetch button loads the next page of its grid through GetRecords.
        GVScore.FetchRecordsButton.onClick.AddListener(() => { GetRecords("Score"); });
        GVBestMeter.FetchRecordsButton.onClick.AddListener(() => { GetRecords("BestMeter"); });
        GVTotalMeter.FetchRecordsButton.onClick.AddListener(() => { GetRecords("TotalMeter"); });
        tbScore.OnChangedTabIndex += new Tabs.ChangeTabIndex(TbScore_OnChangedTabIndex);
        
        
        // The "Sound" preference defaults to 1 (on). Each toggle gets its isOn value before its
        // listener is added, so this first assignment does not call MuteUnMuteSound. The master
        // "Volume" goes to 0 dB when sound is on and -80 dB when it is off.
        bool soundOn = Convert.ToBoolean(PlayerPrefs.GetInt("Sound", 1));
        foreach (Toggle item in SoundControls)
        {
            item.isOn = soundOn;
            item.onValueChanged.AddListener(delegate (bool v) { MuteUnMuteSound(item); });
        }
        if(soundOn)
            MasterGroup.SetFloat("Volume", 0);
        else
            MasterGroup.SetFloat("Volume", -80);
        SetRate.Instance.Inc();
    }
    public void BuyGem(int type)
    {
        InitializeSoomla.Instance.BuyGem(type);
    }

    /// <summary>
    /// Clears both grids of the tab being left and resets its current-user flag, then loads the new
    /// tab. An OldIndex outside 0..2 clears nothing. NewIndex indexes the three-action array, so it
    /// must be 0, 1 or 2.
    /// </summary>
    private void TbScore_OnChangedTabIndex(int NewIndex, int OldIndex)
    {
        switch (OldIndex)
        {
            case 0:
                GVCurrentUserScore.ClearGrid();
                GVScore.ClearGrid();
                currentScore = false;
                break;
            case 1:
                GVCurrentUserBestMeter.ClearGrid();
                GVBestMeter.ClearGrid();
                currentBestMeter = false;
                break;
            case 2:
                GVCurrentUserTotalMeter.ClearGrid();
                GVTotalMeter.ClearGrid();
                currentTotalMeter = false;
                break;
            default:
                break;
        }


        string[] tabActions = new string[] { "Score", "BestMeter", "TotalMeter" };
        GetRecords(tabActions[NewIndex]);
    }

    /// <summary>
    /// Resends unconfirmed history, opens the Score window and loads the active tab. The grids are
    /// not cleared here, so the request starts after the rows each grid already counts.
    /// </summary>
    public void ShowScore()
    {
        History h = new History();
        h.Reload();
        if (!h.SaveInServer)
        {
            SaveInServer.Instance.SendData(string.Format("{0};{1};{2}", h.BestScore, h.BestMeter, h.TotalMeter), "InsertScore");
        }

        SceneAndWindowController.Instance.Show("Score");


        string[] tabActions = new string[] { "Score", "BestMeter", "TotalMeter" };
        GetRecords(tabActions[tbScore.ActiveIndex]);

    }

    /// <summary>
    /// A successful response fills a grid only while its tab is still active, so replies that
    /// arrive after the user switches tabs are dropped and the current-user flag stays false. On
    /// failure the grid's loading message is hidden and no rows are added.
    /// </summary>
    private void Instance_OnGetRecords(UploadEventArgs e, string Records, string action)
    {
        if (e.Success)
        {
            switch (action)
            {
                case "currentScore":
                    if (tbScore.ActiveIndex == 0)
                    {
                        currentScore = true;
                        addRecordsToGrid(GVCurrentUserScore, Records);
                    }
                    break;
                case "Score":
                    if (tbScore.ActiveIndex == 0)
                    {
                        addRecordsToGrid(GVScore, Records);
                    }
                    break;
                case "currentBestMeter":
                    if (tbScore.ActiveIndex == 1)
                    {
                        currentBestMeter = true;
                        addRecordsToGrid(GVCurrentUserBestMeter, Records);
                    }
                    break;
                case "BestMeter":
                    if (tbScore.ActiveIndex == 1)
                    {
                        addRecordsToGrid(GVBestMeter, Records);
                    }
                    break;
                case "currentTotalMeter":
                    if (tbScore.ActiveIndex == 2)
                    {
                        currentTotalMeter = true;
                        addRecordsToGrid(GVCurrentUserTotalMeter, Records);
                    }
                    break;
                case "TotalMeter":
                    if (tbScore.ActiveIndex == 2)
                    {
                        addRecordsToGrid(GVTotalMeter, Records);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (action)
            {
                case "currentScore":
                    GVCurrentUserScore.HideMessage();
                    break;
                case "Score":
                    GVScore.HideMessage();
                    break;
                case "currentBestMeter":
                    GVCurrentUserBestMeter.HideMessage();
                    break;
                case "BestMeter":
                    GVBestMeter.HideMessage();
                    break;
                case "currentTotalMeter":
                    GVCurrentUserTotalMeter.HideMessage();
                    break;
                case "TotalMeter":
                    GVTotalMeter.HideMessage();
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Records are separated by '|' and their fields by ';'. A row is highlighted when field 3
    /// equals this device's unique identifier, so each record needs at least four fields. Pages
    /// hold 10 rows, so a count that is not a multiple of 10, or zero, marks the last page and
    /// hides the fetch button. For example, 7 rows hide it and 10 rows keep it, after which an
    /// empty next page hides it.
    /// </summary>
    void addRecordsToGrid(GridView gv, string records)
    {
        string[] allrecord = records.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var item in allrecord)
        {
            string[] rec = item.Split(';');
            if (rec[3] == SystemInfo.deviceUniqueIdentifier)
            {
                gv.AddRow(true, rec);
            }
            else
            {
                gv.AddRow(false, rec);
            }
        }
        if (allrecord.Length % 10 != 0 || allrecord.Length == 0)
        {
            gv.HideFetchButton();
        }
        gv.HideMessage();
    }
    /// <summary>
    /// Asks once for the rows around the current user, guarded by that tab's flag, then asks for
    /// the next 10-row page. For example, a GVScore holding 20 rows requests rows 21 to 30. Unknown
    /// actions do nothing.
    /// </summary>
    public void GetRecords(string action)
    {
        switch (action)
        {
            case "Score":
                if (!currentScore)
                {
                    GVCurrentUserScore.ShowMessage("در حال دریافت اطلاعات");
                    SaveInServer.Instance.GetCurrentRecords(BeforAfterCurrent, "currentScore");
                }
                GVScore.ShowMessage("در حال دریافت اطلاعات");
                SaveInServer.Instance.GetRecords(GVScore.CountRecords + 1, GVScore.CountRecords + 10, action);
                break;
            case "BestMeter":
                if (!currentBestMeter)
                {
                    GVCurrentUserBestMeter.ShowMessage("در حال دریافت اطلاعات");
                    SaveInServer.Instance.GetCurrentRecords(BeforAfterCurrent, "currentBestMeter");
                }
                GVBestMeter.ShowMessage("در حال دریافت اطلاعات");
                SaveInServer.Instance.GetRecords(GVBestMeter.CountRecords + 1, GVBestMeter.CountRecords + 10, action);
                break;
            case "TotalMeter":
                if (!currentTotalMeter)
                {
                    GVCurrentUserTotalMeter.ShowMessage("در حال دریافت اطلاعات");
                    SaveInServer.Instance.GetCurrentRecords(BeforAfterCurrent, "currentTotalMeter");
                }



                GVTotalMeter.ShowMessage("در حال دریافت اطلاعات");
                SaveInServer.Instance.GetRecords(GVTotalMeter.CountRecords + 1, GVTotalMeter.CountRecords + 10, action);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The else branch runs for any reply that is not a successful InsertScore, including a
    /// successful NextMeter, so the panels are hidden and NextMeter reset before the second check
    /// shows them again.
    /// </summary>
    void Instance_OnDonePublicData(UploadEventArgs e, string action, string ReturnValue)
    {
        if (e.Success && action == "InsertScore")
        {
            History h = new History();
            h.Reload();
            h.SaveInServer = true;
            h.Save();
            SaveInServer.Instance.SendData(string.Empty, "NextMeter");
        }
        else
        {
            txtNextMeter.text = "0";

            NextRecordMeter.SetActive(false);
            NextRecordMeterInPlay.SetActive(false);

            NextMeter = -1;
        }
        if (e.Success && action == "NextMeter")
        {
            try
            {
                // The decrypted reply is "meter;caption". The meter is formatted with "###,##0",
                // so 12345 shows as "12,345". A parse error or a missing field is caught and hides
                // both panels.
                string[] result = Encryptor.Decrypt(ReturnValue).Split(';');
                txtNextMeter.text = txtNextMeterInPlay.text = int.Parse(result[0]).ToString("###,##0");
                txtNextMeterCaption.text = txtNextMeterInPlayCaption.text = (Fa.faConvert(string.Format("رکورد بالاتر: {0}", result[1])));
                NextRecordMeter.SetActive(true);
                NextRecordMeterInPlay.SetActive(true);
                NextMeter = int.Parse(result[0]);
            }
            catch (Exception)
            {
                txtNextMeter.text = "0";
                NextRecordMeter.SetActive(false);
                NextRecordMeterInPlay.SetActive(false);
                NextMeter = -1;
            }

        }
    }

    /// <summary>
    /// Applies the server's award by the same steps Start uses for the locally stored one. A failed
    /// call, a null award, a consumed award or an amount of zero or less changes nothing.
    /// </summary>
    void Instance_OnGetAward(bool Success, Award aw)
    {
        if (Success && aw != null && !aw.Consume && aw.Amount > 0)
        {
            PublicDataControl.PDC.AddGem(aw.Amount);
            PublicDataControl.PDC.Save();
            ShowCG.Instance.Refresh();
            aw.Consume = true;
            aw.Save();
            SaveInServer.Instance.SendDelivary(aw.ID);

            MSGBox.Instance.Show(string.Format("به شما {0} جم بابت {1} تعلق گرفت", aw.Amount, aw.Desc));
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() => { SceneAndWindowController.Instance.HideActiveWindow(); });
        }
    }

    /// <summary>
    /// While the game is paused, escape from GameFinish goes Home and escape from the Pause window
    /// continues play. For Scene or Pause windows while the game runs, escape pauses it.
    /// </summary>
    void SWOnEscape(TypeWindow Type, string RootName, bool Root)
    {
        if (RootName == "GameFinish" && EnvironmentGenerator.Instance.Pause)
            Home();
        if (RootName == "Pause" && EnvironmentGenerator.Instance.Pause)
            Continue();

        if (Type == TypeWindow.Scene || Type == TypeWindow.Pause)
        {
            if (!EnvironmentGenerator.Instance.Pause)
            {

                Pause();
            }
        }
    }

    public void OnDestroy()
    {
        Instance = null;
    }


    /// <summary>
    /// Stops at the last ride. With three rides, moving from 0 to 1 shows both buttons, and moving
    /// from 1 to 2 hides Next.
    /// </summary>
    void NextRide()
    {
        if (currentRide == RidesShow.Length - 1)
            return;
        currentRide++;
        btnPrevRide.gameObject.SetActive(true);
        if (currentRide == RidesShow.Length - 1)
            btnNextRide.gameObject.SetActive(false);
        createRideShow();
    }
    /// <summary>
    /// Mirrors NextRide: stops at 0, shows Next again and hides Prev on reaching the first ride.
    /// </summary>
    void PrevRide()
    {

        if (currentRide == 0)
            return;
        currentRide--;
        btnNextRide.gameObject.SetActive(true);
        if (currentRide == 0)
            btnPrevRide.gameObject.SetActive(false);
        createRideShow();

    }

    /// <summary>
    /// The camera's "showMenu" event shows the menu and coin panels, and its "showRides" event
    /// shows the ride UI that ShowRides waits for.
    /// </summary>
    private void Camera_OnExecuteAnimationEvent(string Param)
    {
        switch (Param)
        {
            case "showMenu":
                UIMenu.SetActive(true);
                UICoinGem.SetActive(true);
                break;
            case "showRides":
                UIRides.SetActive(true);
                break;

            default:
                break;
        }
    }

    void ChangeCamera()
    {
        if (activeCamera == 2)
            activeCamera = 3;
        else
            activeCamera = 2;
        CameraAnim.SetInteger("Action", activeCamera);
    }

    /// <summary>
    /// On "endMove", detaching the shadow and the character from their parent keeps them where they
    /// are in world space. The shadow then moves to a fixed x and z while keeping its y, and the
    /// character returns to JavadPlayerLocation.
    /// </summary>
    private void JavadPlayer_OnExecuteAnimationEvent(string Param)
    {
        if (Param == "endMove")
        {
            JavadShadow.gameObject.transform.parent = Javad.gameObject.transform.parent = null;
            JavadShadow.gameObject.transform.position = new Vector3(100, JavadShadow.gameObject.transform.position.y, 9.5f);
            JavadShadow.SetShadowPosition();
            TasbihJavad.SetActive(false);
            JavadShadow.ByPass = false;
            Javad.transform.position = JavadPlayerLocation;
        }
    }

    /// <summary>
    /// Intro events fire in sequence. "startMove" enables the intro's audio, "StartAction" plays a
    /// voice line and sets the character's Action to 10, and "start" removes the intro object and
    /// starts gameplay by clearing EnvironmentGenerator.Pause. Destroy is deferred to the end of
    /// the frame, so the rest of the "start" case still runs.
    /// </summary>
    private void Pride_OnExecuteAnimationEvent(string Param)
    {
        switch (Param)
        {
            case "startMove":
                PrideStart.GetComponent<AudioSource>().enabled = true;
                break;
            case "StartAction":
                PlayerSoundControl.Instance.PlayFosh();
                JavadAnim.SetInteger("Action", 10);
                TasbihJavad.SetActive(false);
                break;

            case "start":
                Destroy(PrideStart);
                CameraAnim.SetInteger("Action", 2);
                JavadPlayer.GetComponent<Animator>().enabled = true;
                JavadAnim.SetBool("Start", true);
                EnvironmentGenerator.Instance.Pause = false;
                UIPlay.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the transition clip once and sets stateMusic to 1 so Update can switch to play music.
    /// MovementControl is seeded with the saved coins and gems. Camera Action 1 and the enabled
    /// intro animator start the sequence that Pride_OnExecuteAnimationEvent finishes.
    /// </summary>
    void Play()
    {
        music.loop = false;
        music.clip = Transitoion;
        music.Play();
        stateMusic = 1;

        PlayerSoundControl.Instance.StopDialog = true;
        SceneAndWindowController.Instance.ShowWindowInRoot = false;

        MovementControl.Instance.ResetGemCoin();
        MovementControl.Instance.AddCoin(PublicDataControl.PDC.Coin);
        MovementControl.Instance.AddGem(PublicDataControl.PDC.Gem);

        MovementControl.Instance.CheckVideoToRevive();


        UIMenu.SetActive(false);
        UICoinGem.SetActive(false);
        CameraAnim.SetInteger("Action", 1);
        PrideStart.GetComponent<Animator>().enabled = true;
    }
    /// <summary>
    /// Once the transition clip ends, the looping PlayMusic takes over. It keeps isPlaying true
    /// afterwards, so the swap is not repeated even though stateMusic stays 1.
    /// </summary>
    public void Update()
    {

        if (stateMusic > 0)
        {
            if (stateMusic == 1 && !music.isPlaying)
            {

                music.clip = PlayMusic;
                music.loop = true;
                music.Play();
            }

        }
    }

    /// <summary>
    /// Camera Action 3 leads to the "showRides" event that reveals UIRides. Touch rotation is
    /// turned off and the showcase restarts at the first ride.
    /// </summary>
    public void ShowRides()
    {
        CameraAnim.SetInteger("Action", 3);
        UIMenu.SetActive(false);
        ShowRidesLocation.SetActive(true);
        if (TouchRotate.Instance != null)
            TouchRotate.Instance.Rotate = false;

        currentRide = 0;
        btnPrevRide.gameObject.SetActive(false);
        btnNextRide.gameObject.SetActive(true);
        createRideShow();
    }

    public void HideRides()
    {
        CameraAnim.SetInteger("Action", 0);
        UIRides.SetActive(false);
        ShowRidesLocation.SetActive(false);
    }

    /// <summary>
    /// Replaces the displayed model and shows the price as Value × 100 rounded, so a Value of 2.5
    /// shows "250". Setting tglUse.isOn calls UseChangeValue when the value changes, so showing an
    /// unbought ride saves Use as false for it.
    /// </summary>
    void createRideShow()
    {
        Destroy(ridePointer);
        ridePointer = (GameObject)Instantiate(RidesShow[currentRide].RidesShow, ShowRidesLocation.transform.position, Quaternion.Euler(0, 135, 0));
        ridePointer.transform.parent = ShowRidesLocation.transform;
        TouchRotate.Instance.Player = ridePointer;
        txtPrice.text = Math.Round((RidesShow[currentRide].Prices.Value * 100), 0).ToString();
        txtDescription.Text = RidesShow[currentRide].Description;
        if (RidesShow[currentRide].Buy)
        {
            PricePanel.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            tglUse.gameObject.SetActive(true);
            tglUse.isOn = RidesShow[currentRide].Use;
        }
        else
        {
            PricePanel.SetActive(true);
            btnBuy.gameObject.SetActive(true);
            tglUse.gameObject.SetActive(false);
            tglUse.isOn = false;
        }
    }

    /// <summary>
    /// Turning a ride on sets Use to false on every other ride and saves them all, so at most one
    /// ride stays in use. Turning it off touches only the current ride.
    /// </summary>
    void UseChangeValue(bool s)
    {
        if (s)
        {
            for (int i = 0; i < RidesShow.Length; i++)
            {
                if (i == currentRide)
                    RidesShow[i].Use = s;
                else
                    RidesShow[i].Use = false;
                RidesShow[i].Save();
            }
        }
        else
        {
            RidesShow[currentRide].Use = s;
            RidesShow[currentRide].Save();
        }
    }

    /// <summary>
    /// GetCoinReal is compared with Value × 100, but Coin is reduced by Value itself. For example,
    /// a Value of 2.5 needs GetCoinReal of 250 or more and lowers Coin by 2.5. A shortfall opens
    /// the LowCoin window.
    /// </summary>
    void BuyRide()
    {
        if (PublicDataControl.PDC.GetCoinReal() >= Math.Round((RidesShow[currentRide].Prices.Value * 100), 2))
        {
            PublicDataControl.PDC.Coin -= RidesShow[currentRide].Prices.Value;
            RidesShow[currentRide].Buy = true;
            RidesShow[currentRide].Save();
            PublicDataControl.PDC.Save();
            ShowCG.Instance.Refresh();
            PricePanel.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            tglUse.gameObject.SetActive(true);
        }
        else
            SceneAndWindowController.Instance.Show("LowCoin");
    }


    public void Replay()
    {
        // MovementControl is seeded again with the saved totals, as Play does before the first
        // run.
        MovementControl.Instance.ResetGemCoin();
        MovementControl.Instance.AddCoin(PublicDataControl.PDC.Coin);
        MovementControl.Instance.AddGem(PublicDataControl.PDC.Gem);

        MovementControl.Instance.CheckVideoToRevive();
        // Restores time and the effects' volume, which Pause set to 0 and -80, before resetting the
        // world and the player.
        Time.timeScale = 1;
        SoundVolumeSet(0);
        EnvironmentGenerator.Instance.Reset();
        MovementControl.Instance.Replay();
        Javad.transform.position = JavadPlayerLocation;
    }

    /// <summary>
    /// The Pause window opens first, then generation and time freeze and the "SoundVolume" mixer
    /// parameter drops to -80 dB. The user's "Volume" setting is left alone.
    /// </summary>
    public void Pause()
    {
        SceneAndWindowController.Instance.Show("Pause");
        EnvironmentGenerator.Instance.Pause = true;
        Time.timeScale = 0;
        MovementControl.Instance.Pause();
        SoundVolumeSet(-80);
    }

    public void SoundVolumeSet(float value)
    {
        MasterGroup.SetFloat("SoundVolume", value);
    }

    /// <summary>
    /// Resumes time and effect sound after MovementControl.PreRevive(true).
    /// EnvironmentGenerator.Pause is not changed here.
    /// </summary>
    public void Continue()
    {
        MovementControl.Instance.PreRevive(true);
        Time.timeScale = 1;
        SoundVolumeSet(0);
    }

    /// <summary>
    /// Time scale and effect volume are restored before the scene changes, because both survive
    /// into the next scene.
    /// </summary>
    public void Home()
    {
        Time.timeScale = 1;
        SoundVolumeSet(0);
        SceneAndWindowController.Instance.GotoScene("Main");
    }

    /// <summary>
    /// Clears useRideIndex to -1, then applies each ride marked Use. UseChangeValue keeps at most
    /// one ride marked, so this normally sets up a single ride.
    /// </summary>
    public void CheckToUseRideInPlay()
    {
        MovementControl.Instance.useRideIndex = -1;
        for (int i = 0; i < RidesShow.Length; i++)
        {
            if (RidesShow[i].Use)
            {
                MovementControl.Instance.SetRide(i);
                MovementControl.Instance.UseRide(i, RidesShow[i].reuseTime, RidesShow[i].reusePrice);
            }
        }
    }

    /// <summary>
    /// Decides from the toggle's new value, then syncs every sound toggle. Setting isOn re-fires
    /// onValueChanged for each other toggle, which then sets the same volume again.
    /// </summary>
    public void MuteUnMuteSound(Toggle tg)
    {
        if (!tg.isOn)
        {
            tg.isOn = false;
            MasterGroup.SetFloat("Volume", -80);
            // The stored preference is read again by Start the next time the scene loads.
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            tg.isOn = true;
            MasterGroup.SetFloat("Volume", 0);
            PlayerPrefs.SetInt("Sound", 1);
        }
        foreach (Toggle item in SoundControls)
        {
            item.isOn = tg.isOn;
        }
    }

    /// <summary>
    /// Maps a package index to a gem cost and coin reward. Index 2, for example, costs 200 gems for
    /// 16,000 coins at the ×100 display scale. Other indexes do nothing.
    /// </summary>
    public void ConvertGem2Coin(int Index)
    {
        switch (Index)
        {
            case 0:
                Gem2Coin(0.5f, 30);
                break;
            case 1:
                Gem2Coin(1f, 70);
                break;
            case 2:
                Gem2Coin(2f, 160);
                break;
            case 3:
                Gem2Coin(5f, 450);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With GemValue 0.5 and Coin 30, it needs GetGemReal of 50 or more, lowers Gem by 0.5, raises
    /// Coin by 30 and reports 50 gems and 3,000 coins. Too few gems opens the LowGem window.
    /// </summary>
    public void Gem2Coin(float GemValue, float Coin)
    {
        if (PublicDataControl.PDC.GetGemReal() >= Math.Round((GemValue * 100), 2))
        {
            PublicDataControl.PDC.Gem -= GemValue;
            PublicDataControl.PDC.Coin += Coin;
            PublicDataControl.PDC.Save();
            MSGBox.Instance.Show(string.Format("مقدار {0:###,##0} جم از شما کسر و مقدار {1:###,##0} سکه به سکه های شما اضافه شد", Math.Round((GemValue * 100), 2), Math.Round((Coin * 100), 2)));
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() => { SceneAndWindowController.Instance.Back(); });
            ShowCG.Instance.Refresh();
        }
        else
            SceneAndWindowController.Instance.Show("LowGem");
    }
}
