/*
 * Builds and scrolls an endless side-scrolling track. Each frame, Update advances distance, speed
 * and the day/night cycle. Move shifts every child of this object left, calls Generate to chain
 * new track pieces at the last piece's end point, and spawns obstacles, coins, atmospheric
 * obstacles, bosses, ride bonuses and gems, each on its own distance counter. Worlds are cycled in
 * order, each lasting a random number of pieces, and ChangeWorld applies their fog and storm.
 * Awake and Reset both end in StartPlay, which lays the first piece and fills the screen; Reset
 * first destroys the spawned objects and restores the start values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnvironmentGenerator : MonoBehaviour
{

    /// <summary>
    /// Each Awake overwrites this with its own instance; other scripts reach the generator through
    /// it.
    /// </summary>
    public static EnvironmentGenerator Instance;

    [Header("Settings")]
    public GameObject HelpPanel;
    public GameObject StarLocation;
    public GameObject ObstaclesLocation;
    public GameObject ComponentsLocation1;
    public GameObject ComponentsLocation2;
    public GameObject BonusRideLocation;
    public GameObject ParentsObject;
    public GameObject DustStrom;

    [Header("Speed")]
    public float startGap = 20;
    public float GameSpeed = 30;
    /// <summary>
    /// Every DistanceToSpeedUp metres travelled, Update adds AmountSpeedUp to GameSpeed through
    /// SpeedUp(float).
    /// </summary>
    public float DistanceToSpeedUp = 125;
    public float AmountSpeedUp = 0.2f;
    /// <summary>
    /// 1 while the help panel should still appear. Start loads it from PlayerPrefs, and HideHelp
    /// sets it to 0 for good.
    /// </summary>
    private int showHelp = 1;

    // Ride
    public float DistanceToUseRide = 10;
    /// <summary>
    /// Set once Meters reaches DistanceToUseRide, so the ride check in mainEvents runs once per
    /// run. Reset clears it.
    /// </summary>
    private bool useRide = false;

    // Meters
    public Text ShowMeter;
    public Text ShowRecordMeter;
    public Text LeftShowMeter;
    public Text RightShowMeter;

    // Speed Text
    public Text txtSpeed;

    // Meters to show
    public List<int> MeterToShow;
    /// <summary>
    /// When on, Move appends each next multiple of BetweenMeter to MeterToShow. The list must stay
    /// in ascending order, because only its first entry is checked.
    /// </summary>
    public bool RepeatBetween = false;
    public int BetweenMeter = 100;
    /// <summary>
    /// Count of BetweenMeter steps already queued; the next entry added is (repeatIndex + 1) *
    /// BetweenMeter.
    /// </summary>
    private int repeatIndex = 0;

    [Header("Environment")]
    public GameObject EndScenePoint;
    public GameObject FirstPrefab;
    // Worlds
    public WorldType[] Worlds;
    /// <summary>
    /// Index into Worlds of the world whose pieces Generate is laying; it wraps to 0 after the last
    /// world.
    /// </summary>
    public int CurrentWorldIndex;
    // Objects According to Speed
    public CreateObAccordingSpeed[] ObsPerSpeed;
    // DayNight
    public DayNightControl DayNight;
    /// <summary>
    /// Base distance between day/night switches. After each switch, MTDN becomes this plus a fresh
    /// VariationDayNight draw.
    /// </summary>
    public float MeterToDayNight = 1000;
    public MinMax VariationDayNight;
    private float MTDN;
    /// <summary>
    /// Metres since the last day/night switch. It is reset to 0 rather than reduced, so the
    /// overshoot in the switching frame is dropped.
    /// </summary>
    private float dtDayNigh = 0;
    // Obstacles
    private float dts = 0;
    // Meters
    private float baseMeters = 0;
    /// <summary>
    /// False while a boss is active. Obstacles and atmospheric obstacles then stop, and Move spawns
    /// only coins on the obstacle schedule until SetActiveCreate turns this back on.
    /// </summary>
    public bool GenerateObs = true;
    /// <summary>
    /// Holds baseMeters plus the distance actually travelled; read it only through Meters.
    /// </summary>
    private float meter;
    // Speed
    public float BetweenCreateObs = 40;
    public float BetweenCreateComponent = 20;
    public float BetweenCreateAtmospheric = 40;
    public float FactorChanceToCoinCreate = 50;
    public float FactorChanceToComponentCreate = 50;
    /// <summary>
    /// These start values are captured in Awake, so Reset can return speed, obstacle gap and coin
    /// distance to their start settings after SpeedUp(float) has changed them.
    /// </summary>
    private float startGameSpeed;
    private float startBetweenCreateObs;
    private MinMax startDistanceCoinCreate;
    // DistanceBetween
    private float lastObs;
    private float lastCoin = 0;
    private float lastComponent;
    private float lastComponent2;
    private float lastAtom;
    private float lastBonusRide;
    private float lastBonusGem;
    private float lastForghon;

    /// <summary>
    /// Length of the most recent obstacle, taken from its ObstaclesControl or set to 0. It is added
    /// to the next obstacle gap, the coin offset and the atmospheric gap. It keeps its old value
    /// when the current world has no obstacles.
    /// </summary>
    private float lastObsLenght;
    /// <summary>
    /// The most recent obstacle, kept so ride bonuses and gems can be moved past it when they would
    /// overlap it.
    /// </summary>
    private GameObject lastObsGO = null;

    // Pause
    public bool Pause = false;

    // DistanceToCreate
    public MinMax VariationCreateObs;
    public MinMax VariationCreateCompoenent;
    public MinMax VariationCreateAtmosphericObstacles;
    public MinMax VariationCreateAtmosphericObstaclesHeight;
    // Record Meter
    private int record = 0;
    /// <summary>
    /// True once the record star has spawned this run; it also turns off the obstacle nudges around
    /// the star point. GetRecord clears it.
    /// </summary>
    private bool createRecord = false;

    // First Object
    public GameObject FirstObject;

    // Current BetweenCreateObs
    private float bco;

    // Current BetweenCreateComponent
    private float component;

    // Current BetweenCreateComponent2
    private float component2;

    // Current BetweenAtmospheric
    private float atom;


    // Current Ride
    private float rideBonus;

    // Current Gem
    private float gemBonus;

    // Coin
    public GameObject[] Coins;

    /// <summary>
    /// Range for how far ahead of ObstaclesLocation a coin is placed. SpeedUp(float) replaces it
    /// with the matching ObsPerSpeed band's value.
    /// </summary>
    public MinMax DistanceCoinCreate;

    public MinMax DistanceComponentsCreate;

    /// <summary>
    /// Maximum extra coin and gem height per ride, indexed by MovementControl.Instance.rideIndex.
    /// HeightAccordingPlayer is used instead when rideIndex is -1.
    /// </summary>
    public float[] HeightAccordingRide;
    public float HeightAccordingPlayer = 4;
    public float distanceCoin;

    // camera
    public Camera cam;

    // AtomAlarm
    public GameObject AtomAlarm;

    // MeterToEnableForghon
    public float MeterToEnableForghon = 200;

    // Last Object
    private GameObject lastCreateObject;
    /// <summary>
    /// End point of the newest track piece. Generate places the next piece at its x and keeps
    /// adding pieces until this point lies past EndScenePoint.
    /// </summary>
    private GameObject lastObjectPoint;

    // Boss
    [Header("Boss")]
    private GameObject Boss = null;
    public GameObject BossLocation;
    public List<BossGenerate> Bosses;
    /// <summary>
    /// Per-run working list of bosses. Move removes each one as it spawns, so Bosses itself stays
    /// whole for the next StartPlay.
    /// </summary>
    private List<BossGenerate> BossesCopy;
    /// <summary>
    /// Meters at which the current boss spawned. Once Meters reaches startBoss + meterToDieBoss,
    /// the boss's Animator gets Action 1.
    /// </summary>
    private float startBoss = 0;
    private float meterToDieBoss = 0;

    // Bonus
    [Header("Bonus")]
    public bool GenerateBonusRide = false;
    /// <summary>
    /// Ride indices that a bonus ride can carry; one is picked uniformly for each bonus spawned.
    /// </summary>
    public int[] IndexOfRides;
    public GameObject BonusRide;
    /// <summary>
    /// Range of metres between bonus ride rolls, redrawn after every roll.
    /// </summary>
    public MinMax VariationBonus;
    /// <summary>
    /// Percent chance that a due roll spawns a bonus. It is compared against a whole number from 1
    /// to 99, as is ChanceToGem.
    /// </summary>
    public float ChanceToBonus = 50;
    private float meterForghon;

    // Gem 
    [Header("Gem")]
    public bool GenerateGem = false;
    public GameObject BonusGem;
    public MinMax VariationGem;
    public float ChanceToGem = 50;

    [Header("Record Settings")]
    public GameObject StarForRecord;
    public Text txtRecord;
    public GameObject NextRecord;
    public Text txtNextRecord;

    /// <summary>
    /// Reports the distance from the start of the run. The setter stores the value plus a random
    /// offset of 1000 to 10000, drawn while baseMeters is 0, and the getter takes the offset back
    /// off. Example: with offset 4321.5, setting 12 stores 4333.5 and reading returns 12.
    /// </summary>
    public float Meters
    {
        get { return meter - baseMeters; }
        set
        {
            if (baseMeters == 0)
            {
                baseMeters = Random.Range(1000f, 10000f);
            }

            meter = baseMeters + value;
        }
    }

    /// <summary>
    /// Captures the start values before SpeedUp can change them, then opens world 0 and lays the
    /// first track through StartPlay. Start, which runs later, loads the record and the first
    /// obstacle gap.
    /// </summary>
    public void Awake()
    {
        Instance = this;

        startGameSpeed = GameSpeed;
        startBetweenCreateObs = BetweenCreateObs;
        startDistanceCoinCreate = DistanceCoinCreate;

        // World
        CurrentWorldIndex = 0;
        ChangeWorld(CurrentWorldIndex);
        StartPlay();
    }

    /// <summary>
    /// Begins a run: refreshes the boss list, draws how many pieces the current world lasts, lays
    /// one piece at the origin, and lets Generate chain more pieces until the screen is covered.
    /// </summary>
    private void StartPlay()
    {
        // Copying Bosses lets Move remove bosses as they spawn without changing the list used for
        // later runs.
        BossesCopy = new List<BossGenerate>();

        BossesCopy.Clear();
        foreach (BossGenerate item in this.Bosses)
        {
            BossesCopy.Add(item);
        }

        GenerateObs = true;
        // Range
        Worlds[CurrentWorldIndex].currentRange = Random.Range(Worlds[CurrentWorldIndex].Range.From, Worlds[CurrentWorldIndex].Range.To);

        txtSpeed.text = GameSpeed.ToString();

        Worlds[CurrentWorldIndex].createpart++;
        // With createpart at 0, as after Reset, the increment makes it 1, so FirstPrefab is used
        // rather than the world's StartPrefab.
        if (Worlds[CurrentWorldIndex].createpart == 1)
        {
            lastCreateObject = (GameObject)Instantiate(FirstPrefab, new Vector3(0, 0, 0), FirstPrefab.transform.rotation);
        }
        else
       if (Worlds[CurrentWorldIndex].createpart >= Worlds[CurrentWorldIndex].currentRange)
        {
            lastCreateObject = (GameObject)Instantiate(Worlds[CurrentWorldIndex].EndPrefab, new Vector3(0, 0, 0), Worlds[CurrentWorldIndex].EndPrefab.transform.rotation);
        }
        else
        {
            int index = Random.Range(0, Worlds[CurrentWorldIndex].GeneratePrefabs.Length);
            lastCreateObject = (GameObject)Instantiate(Worlds[CurrentWorldIndex].GeneratePrefabs[index], new Vector3(0, 0, 0), Worlds[CurrentWorldIndex].GeneratePrefabs[index].transform.rotation);
        }

        // Set FirstObject
        this.FirstObject = lastCreateObject;

        // Parenting under this object puts the piece in the set that Move scrolls each frame and
        // Reset destroys.
        lastCreateObject.transform.parent = this.gameObject.transform;
        // Every piece prefab needs an EndPoint; its Point is where the next piece starts.
        lastObjectPoint = lastCreateObject.GetComponent<EndPoint>().Point;

        // Every decoration slot of the first piece gets a random prefab from the world's matching
        // array. Generate fills each slot only about half the time. The Length checks keep the
        // random index from addressing an empty array.
        ComponentsLocation location = lastCreateObject.GetComponent<ComponentsLocation>();
        if (location != null)
        {
            if (Worlds[CurrentWorldIndex].AberPiade.Length > 0)
            { 
                for (int j = 0; j < location.AberPiade.Length; j++)
                {
                    GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].AberPiade[Random.Range(0, Worlds[CurrentWorldIndex].AberPiade.Length)], location.AberPiade[j].transform.position, location.AberPiade[j].transform.rotation);
                    sign.transform.parent = location.AberPiade[j].transform;
                }
            }
            
            if(Worlds[CurrentWorldIndex].Koche.Length > 0)
            {
                for (int j = 0; j < location.Koche.Length; j++)
                {
                    GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].Koche[Random.Range(0, Worlds[CurrentWorldIndex].Koche.Length)], location.Koche[j].transform.position, location.Koche[j].transform.rotation);
                    sign.transform.parent = location.Koche[j].transform;
                }
            }

            if (Worlds[CurrentWorldIndex].Others.Length > 0)
            {
                for (int j = 0; j < location.Others.Length; j++)
                {
                    GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].Others[Random.Range(0, Worlds[CurrentWorldIndex].Others.Length)], location.Others[j].transform.position, location.Others[j].transform.rotation);
                    sign.transform.parent = location.Others[j].transform;
                }
            }

            if (Worlds[CurrentWorldIndex].OthersLabeKhiabon.Length > 0)
            {
                for (int j = 0; j < location.OthersLabeKhiabon.Length; j++)
                {
                    GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].OthersLabeKhiabon[Random.Range(0, Worlds[CurrentWorldIndex].OthersLabeKhiabon.Length)], location.OthersLabeKhiabon[j].transform.position, location.OthersLabeKhiabon[j].transform.rotation);
                    sign.transform.parent = location.OthersLabeKhiabon[j].transform;
                }
            }
        }

        // First distances before a ride bonus roll and a gem roll; Move redraws each after its
        // roll.
        rideBonus = Random.Range(VariationBonus.Minimum, VariationBonus.Maximum);
        gemBonus = Random.Range(VariationGem.Minimum, VariationGem.Maximum);

        // Generate adds pieces from the end point just set until one reaches past EndScenePoint.
        Generate();
    }

    /// <summary>
    /// Runs after Awake, so the record is loaded before the first obstacle gap is checked against
    /// it.
    /// </summary>
    void Start()
    {
        GetRecord();

        bco = BetweenCreateObs + Random.Range(VariationCreateObs.Minimum, VariationCreateObs.Maximum);
        // Keeps the first obstacle's spawn distance out of the band 2 m either side of record -
        // 30, the distance at which the record star spawns, and moves it to 3 m past that point.
        // Example: record 500 gives the band 468 to 472, so a draw of 470 becomes 473.
        if (bco >= record - 32 && bco <= record - 30 + 2)
        {
            // Between 
            bco = (record - 30) + 3;
        }

        // Distance of the first day/night interval.
        MTDN = MeterToDayNight + Random.Range(VariationDayNight.Minimum, VariationDayNight.Maximum);

        // Defaults to 1, so the help panel shows until HideHelp stores 0.
        showHelp = PlayerPrefs.GetInt("showHelp", 1);
    }

    public void GetRecord()
    {
        History h = new History();
        h.Reload();
        // Best distance from History; it drives the record countdown, the star and the obstacle
        // nudges.
        record = h.BestMeter;

        // "###,##0" adds the culture's group separator and keeps at least one digit, so 0 shows as
        // "0" and 12345 shows with a separator before 345.
        txtRecord.text = record.ToString("###,##0");

        // Clearing the flag lets the star spawn again for the newly loaded record.
        createRecord = false;
    }

    /// <summary>
    /// Restores speed, spacing and counters, returns to world 0, destroys everything spawned, then
    /// calls StartPlay. The record is not reloaded here; GetRecord does that.
    /// </summary>
    public void Reset()
    {
        DayNight.Set(DayNightStatus.Day);
        // Clearing baseMeters first makes the Meters assignment below draw a new offset.
        baseMeters = 0;

        // The spacing that SpeedUp changed goes back to the start speed's, as GameSpeed does below.
        BetweenCreateObs = startBetweenCreateObs;
        DistanceCoinCreate = startDistanceCoinCreate;
        bco = BetweenCreateObs + Random.Range(VariationCreateObs.Minimum, VariationCreateObs.Maximum);
        MTDN = MeterToDayNight + Random.Range(VariationDayNight.Minimum, VariationDayNight.Maximum);

        // Speed
        GameSpeed = startGameSpeed;

        Meters = 0;
        lastObs = 0;
        lastComponent = 0;
        lastComponent2 = 0;
        lastAtom = 0;
        lastBonusRide = 0;
        lastBonusGem = 0;
        dts = 0;
        repeatIndex = 0;
        // Empties the milestone list; after this, only the RepeatBetween branch of Move adds
        // entries.
        MeterToShow.Clear();
        dtDayNigh = 0;
        useRide = false;

        CurrentWorldIndex = 0;
        ChangeWorld(CurrentWorldIndex);
        // ChangeWorld(0) above applies world 0's fog and storm. Setting createpart to 0 makes
        // StartPlay lay FirstPrefab.
        Worlds[CurrentWorldIndex].createpart = 0;

        int childCount = this.transform.childCount;
        // Unity's Destroy takes effect at the end of the frame, so the old pieces still exist
        // while StartPlay builds the new ones.
        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(gameObject.transform.GetChild(i).gameObject);
        }

        childCount = ObstaclesLocation.transform.childCount;
        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(ObstaclesLocation.transform.GetChild(i).gameObject);
        }

        childCount = ParentsObject.transform.childCount;
        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(ParentsObject.transform.GetChild(i).gameObject);
        }

        StartPlay();
    }

    public void SpeedUp()
    {
        // Raises speed by exactly 1 without touching the ObsPerSpeed spacing.
        this.GameSpeed += 1;
        txtSpeed.text = this.GameSpeed.ToString();
    }

    /// <summary>
    /// After raising speed, takes the coin distance and obstacle gap from the ObsPerSpeed entry
    /// whose Speed is at or below GameSpeed and whose next entry's Speed is above it. Entries must
    /// be in ascending order of Speed. The last entry only bounds the one before it, and a speed
    /// outside every band keeps the current values. Example: entry speeds 30, 40 and 50 with
    /// GameSpeed 41.2 select entry 1. The new gap applies from the next bco draw.
    /// </summary>
    public void SpeedUp(float Amount)
    {
        this.GameSpeed += Amount;
        txtSpeed.text = this.GameSpeed.ToString();

        for (int i = 0; i < ObsPerSpeed.Length - 1; i++)
        {
            if (this.GameSpeed >= ObsPerSpeed[i].Speed && this.GameSpeed < ObsPerSpeed[i + 1].Speed)
            {
                DistanceCoinCreate = ObsPerSpeed[i].DistanceCoin;
                BetweenCreateObs = ObsPerSpeed[i].Distance;
                break;
            }
        }
    }

    public void HideHelp()
    {
        // Stores the choice so Start loads 0 on later launches, then resumes movement and
        // generation.
        PlayerPrefs.SetInt("showHelp", 0);
        PlayerPrefs.Save();
        showHelp = 0;
        HelpPanel.SetActive(false);
        MovementControl.Instance.Continue();
        Pause = false;
    }

    void Update()
    {
        // While Pause is set, nothing here or in Move runs, so distance, speed-ups and spawning
        // all freeze.
        if (Pause)
        {
            return;
        }

        Move();

        // The help panel opens on a frame whose distance lies between 4 and 5 m, pausing movement
        // until HideHelp.
        if (showHelp == 1 && Meters >= 4 && Meters <= 5)
        {
            Pause = true;
            MovementControl.Instance.Pause();
            HelpPanel.SetActive(true);
        }

        dts += GameSpeed * Time.deltaTime;
        if (dts >= DistanceToSpeedUp)
        {
            // Subtracting keeps the overshoot. With DistanceToSpeedUp 125, reaching 126.5 leaves
            // 1.5 toward the next speed-up.
            dts -= DistanceToSpeedUp;
            SpeedUp(AmountSpeedUp);
        }

        dtDayNigh += GameSpeed * Time.deltaTime;

        if (dtDayNigh >= MTDN)
        {
            dtDayNigh = 0;
            MTDN = MeterToDayNight + Random.Range(VariationDayNight.Minimum, VariationDayNight.Maximum);
            DayNight.Change();
        }
    }

    private void Move()
    {
        // Pieces are added before the shift so the screen stays covered.
        if (lastObjectPoint.transform.position.x <= EndScenePoint.transform.position.x)
        {
            Generate();
        }

        // Every child of this object, the track pieces and the boss among them, moves left by
        // GameSpeed * Time.deltaTime. Translate works in each child's local axes by default.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            this.gameObject.transform.GetChild(i).Translate(Vector3.right * -1 * GameSpeed * Time.deltaTime);
        }

        // Each counter gains the same frame distance; the spawn checks below compare them against
        // their own thresholds.
        Meters += GameSpeed * Time.deltaTime;
        lastObs += GameSpeed * Time.deltaTime;
        lastForghon += GameSpeed * Time.deltaTime;

        // lastAtom only runs in worlds that have atmospheric obstacles. Elsewhere it stays at 0,
        // so the next such world starts counting from zero.
        if (Worlds[CurrentWorldIndex].ChanceAtmosphericObstacle > 0)
        {
            lastAtom += GameSpeed * Time.deltaTime;
        }
        else
        {
            lastAtom = 0;
        }
        lastBonusRide += GameSpeed * Time.deltaTime;
        lastBonusGem += GameSpeed * Time.deltaTime;

        if (!useRide)
        {
            if (DistanceToUseRide <= Meters)
            {
                useRide = true;
                mainEvents.Instance.CheckToUseRideInPlay();
            }
        }

        if (RepeatBetween)
        {
            // Example with BetweenMeter 100: on the first frame repeatIndex 0 matches, becomes 1
            // and queues 100. At 100 m it becomes 2 and queues 200. Sorting keeps the nearest
            // milestone first.
            if (Meters >= repeatIndex * BetweenMeter)
            {
                repeatIndex++;
                this.MeterToShow.Add(repeatIndex * BetweenMeter);
                MeterToShow.Sort();
            }
        }

        if (MeterToShow.Count > 0)
        {
            // At most one milestone is shown per frame, and it is removed so it shows only once.
            if (MeterToShow[0] <= Meters)
            {
                ShowMeterUI(MeterToShow[0]);
                MeterToShow.RemoveAt(0);
            }
        }

        if (ShowMeter != null)
        {
            ShowMeter.text = Meters.ToString("###,##0");
        }

        // Countdown to the record. Example with record 500: at 499.4 m it shows 1, and at 499.6 m
        // the rounded gap is 0, so it shows "-". Once Meters passes the record, this block stops
        // running and the text stays as last set.
        if (Meters <= record)
        {
            ShowRecordMeter.text = (record - (int)System.Math.Round(Meters, 0)).ToString("###,##0");

            if (Meters >= record || (record - (int)System.Math.Round(Meters, 0)) == 0)
            {
                ShowRecordMeter.text = "-";
            }
        }

        // The same countdown for mainEvents.Instance.NextMeter; the NextRecord panel is hidden
        // when the countdown reaches zero.
        if (Meters <= mainEvents.Instance.NextMeter)
        {
            this.txtNextRecord.text = (mainEvents.Instance.NextMeter - (int)System.Math.Round(Meters, 0)).ToString("###,##0");

            if (Meters >= mainEvents.Instance.NextMeter || (mainEvents.Instance.NextMeter - (int)System.Math.Round(Meters, 0)) == 0)
            {
                txtNextRecord.text = "-";
                NextRecord.SetActive(false);
            }
        }



        // Sorting by Meter every frame keeps the earliest boss at index 0, so only that boss needs
        // checking.
        BossesCopy.Sort((BossGenerate x, BossGenerate y) => x.Meter.CompareTo(y.Meter));

        if (BossesCopy.Count > 0)
        {
            if (BossesCopy[0].Meter <= Meters)
            {
                // Boss
                Boss = (GameObject)Instantiate(BossesCopy[0].Boss, BossLocation.transform.position, BossesCopy[0].Boss.transform.rotation);
                // Parented under this object so it scrolls with the track. Turning GenerateObs off
                // switches spawning to the coin-only branch below.
                Boss.gameObject.transform.parent = this.gameObject.transform;
                startBoss = Meters;
                meterToDieBoss = BossesCopy[0].MeterToDie;
                BossesCopy.RemoveAt(0);
                GenerateObs = false;
            }
        }

        if (Boss != null)
        {
            // Once the boss's distance has been covered, Action 1 is set on its Animator on every
            // later frame, since Boss is not cleared here.
            if (startBoss + meterToDieBoss <= Meters)
            {
                Boss.GetComponent<Animator>().SetInteger("Action", 1);
            }
        }

        // The star comes on the first frame at or past record - 30, so a frame that covers more
        // than a metre does not skip it; a record under 30 m, whose point lies behind the start,
        // gets none. The star is placed 30 m ahead of the record, and createRecord makes sure it
        // spawns once per run.
        if (!createRecord && record >= 30 && ((int)System.Math.Round(Meters, 0)) >= (record - 30))
        {
            GameObject tObj = (GameObject)Instantiate(StarForRecord, StarLocation.transform.position, new Quaternion());
            tObj.transform.parent = ParentsObject.transform;
            createRecord = true;
        }

        // lastObs keeps its overshoot past bco, and a fresh gap is drawn for the next obstacle.
        if (lastObs >= bco && Meters >= startGap && GenerateObs)
        {
            lastObs -= bco;
            bco = BetweenCreateObs + Random.Range(VariationCreateObs.Minimum, VariationCreateObs.Maximum);

            // Example: record 500, Meters 430 and a new bco of 41 give 471, which lies in 468 to
            // 472. bco becomes 43, so the next obstacle comes at about 473 m, 3 m past the star
            // point.
            if (!createRecord && (bco + Meters) >= (record - 30 - 2) && (bco + Meters) <= (record - 30 + 2))
            {
                // Between 
                bco = (record - 30) + 3 - Meters;
            }

            if (Worlds[CurrentWorldIndex].Obstacles.Length > 0)
            {
                lastObsGO = (GameObject)Instantiate(Worlds[CurrentWorldIndex].Obstacles[Random.Range(0, Worlds[CurrentWorldIndex].Obstacles.Length)], ObstaclesLocation.transform.position, new Quaternion());
                lastObsGO.transform.parent = this.ObstaclesLocation.transform;
                ObstaclesControl obstacleControl = lastObsGO.GetComponent<ObstaclesControl>();
                if (obstacleControl != null)
                {
                    lastObsLenght = obstacleControl.Lenght;
                }
                else
                {
                    lastObsLenght = 0;
                }

                // A second check on the obstacle's far side: when 30 m plus the current distance
                // plus the length lands within 2 m of record - 30, the obstacle moves on by length
                // + 3, and the next gap grows by the same amount.
                if (!createRecord && (30f + Meters + lastObsLenght) >= (record - 30 - 2) && (30f + Meters + lastObsLenght) <= (record - 30 + 2))
                {
                    Debug.Log("With Lengh");
                    lastObsGO.transform.Translate(lastObsGO.transform.right * (lastObsLenght + 3));
                    bco += lastObsLenght + 3;
                }
            }

            // Adding the length measures the next gap from the obstacle's far end.
            bco += lastObsLenght;

            if (FactorChanceToCoinCreate > 0)
            {
                // Random.Range(1, 100) with int arguments returns 1 to 99, so a factor of 50
                // passes 50 of 99 values, and a factor of 99 or more always passes.
                float chanceToCoin = Random.Range(1, 100);
                if (chanceToCoin <= FactorChanceToCoinCreate)
                {
                    // The obstacle length is added so the coin lands beyond the obstacle just
                    // spawned.
                    distanceCoin = (Random.Range(DistanceCoinCreate.Minimum, DistanceCoinCreate.Maximum)) + lastObsLenght;
                    int indexCoin = Random.Range(0, Coins.Length);
                    float randHC = 0;
                    // A rideIndex of -1 means no ride, so the on-foot height limit applies.
                    if (MovementControl.Instance.rideIndex == -1)
                    {
                        randHC = (Random.Range(0, HeightAccordingPlayer));
                    }
                    else
                    {
                        randHC = (Random.Range(0, HeightAccordingRide[MovementControl.Instance.rideIndex]));
                    }

                    GameObject tObj = (GameObject)Instantiate(Coins[indexCoin], new Vector3(ObstaclesLocation.transform.position.x + distanceCoin, Coins[indexCoin].transform.position.y + randHC, Coins[indexCoin].transform.position.z), new Quaternion());
                    tObj.transform.parent = ParentsObject.transform;
                }
            }
        }

        // CreateAtmosphericObstacle
        if (GenerateObs && lastAtom >= atom && Worlds[CurrentWorldIndex].ChanceAtmosphericObstacle > 0 && Meters >= startGap)
        {
            lastAtom -= atom;
            atom = BetweenCreateAtmospheric + Random.Range(VariationCreateAtmosphericObstacles.Minimum, VariationCreateAtmosphericObstacles.Maximum) + lastObsLenght;

            float chanceToCreate = Random.Range(1, 100);
            if (chanceToCreate <= Worlds[CurrentWorldIndex].ChanceAtmosphericObstacle)
            {
                // Create
                float randomY = Random.Range(VariationCreateAtmosphericObstaclesHeight.Minimum, VariationCreateAtmosphericObstaclesHeight.Maximum);
                // Create Obs
                GameObject tObj = (GameObject)Instantiate(Worlds[CurrentWorldIndex].AtmosphericObstacle, new Vector3(ObstaclesLocation.transform.position.x + 30, randomY, Worlds[CurrentWorldIndex].AtmosphericObstacle.transform.position.z), Worlds[CurrentWorldIndex].AtmosphericObstacle.transform.rotation);
                tObj.transform.parent = ParentsObject.transform;

                // Create Alarm
                GameObject item = (GameObject)Instantiate(AtomAlarm, AtomAlarm.transform.position, AtomAlarm.transform.rotation);
                Image image = item.GetComponentInChildren<Image>();
                Vector3 screenPos = cam.WorldToScreenPoint(tObj.transform.position);

                // The alarm image keeps its own x and takes the obstacle's screen y, so it lines
                // up vertically with the obstacle spawned 30 units ahead of ObstaclesLocation.
                image.rectTransform.position = new Vector3(image.rectTransform.position.x, screenPos.y, image.transform.localPosition.z);
            }
        }

        // While a boss is active, the obstacle timer keeps running but only coins spawn, without
        // the obstacle-length offset.
        if (!GenerateObs && lastObs >= bco)
        {
            lastObs -= bco;
            bco = BetweenCreateObs + Random.Range(VariationCreateObs.Minimum, VariationCreateObs.Maximum);

            if (!createRecord && (bco + Meters) >= (record - 30 - 2) && (bco + Meters) <= (record - 30 + 2))
            {
                // Between 
                bco = (record - 30) + 3 - Meters;
            }
            // ------ Coin
            if (!createRecord && (bco + Meters) >= (record - 30 - 2) && (bco + Meters) <= (record - 30 + 2))
            {
                // Between 
                bco = (record - 30) + 3 - Meters;
            }

            if (FactorChanceToCoinCreate > 0)
            {
                float chanceToCoin = Random.Range(1, 100);
                if (chanceToCoin <= FactorChanceToCoinCreate)
                {
                    distanceCoin = Random.Range(DistanceCoinCreate.Minimum, DistanceCoinCreate.Maximum);
                    int indexCoin = Random.Range(0, Coins.Length);
                    float randHC = 0;
                    if (MovementControl.Instance.rideIndex == -1)
                    {
                        randHC = (Random.Range(0, HeightAccordingPlayer));
                    }
                    else
                    {
                        randHC = (Random.Range(0, HeightAccordingRide[MovementControl.Instance.rideIndex]));
                    }

                    GameObject tObj = (GameObject)Instantiate(Coins[indexCoin], new Vector3(ObstaclesLocation.transform.position.x + distanceCoin, Coins[indexCoin].transform.position.y + randHC, Coins[indexCoin].transform.position.z), new Quaternion());
                    tObj.transform.parent = ParentsObject.transform;
                }
            }
        }

        if (GenerateBonusRide && ChanceToBonus > 0 && lastBonusRide >= rideBonus)
        {
            // Reset to 0, so any overshoot of rideBonus is dropped.
            lastBonusRide = 0;

            rideBonus = Random.Range(VariationBonus.Minimum, VariationBonus.Maximum);

            float chanceToBonus = Random.Range(1, 100);
            if (chanceToBonus <= ChanceToBonus)
            {
                int indexOfRide = Random.Range(0, IndexOfRides.Length);
                
                float distance = 0;

                if (lastObsGO != null)
                {
                    // If BonusRideLocation's x lies within the last obstacle's span widened by 1
                    // on each side, the bonus moves on by length + 2. Example: obstacle at x 50
                    // with length 6 and a location x of 53 give a shift of 8.
                    if (BonusRideLocation.transform.position.x > (lastObsGO.transform.position.x - 1))
                    {
                        if (BonusRideLocation.transform.position.x < (lastObsGO.transform.position.x + lastObsLenght + 1 ))
                        {
                            distance = lastObsLenght + 2;
                        }
                    }
                }

                // Random.Range(1, 3) with int arguments returns 1 or 2, so the bonus sits 1.5 or
                // 2.5 above BonusRideLocation.
                GameObject tObj = (GameObject)Instantiate(BonusRide, BonusRideLocation.transform.position + new Vector3(distance, Random.Range(1, 3) + 0.5f, 0), BonusRide.transform.rotation);
                tObj.GetComponent<setRide>().IndexOfRide = IndexOfRides[indexOfRide];
                tObj.transform.parent = ParentsObject.transform;
            }
        }

        if (GenerateGem && ChanceToGem > 0 && lastBonusGem >= gemBonus)
        {
            lastBonusGem = 0;

            gemBonus = Random.Range(VariationGem.Minimum, VariationGem.Maximum);

            float chanceToBonus = Random.Range(1, 100);
            if (chanceToBonus <= ChanceToGem)
            {
                float randHC = 0;
                if (MovementControl.Instance.rideIndex == -1)
                {
                    // The float overload of Random.Range includes both ends, so gems sit between 1
                    // and the height limit, plus 0.5.
                    randHC = (Random.Range(1, HeightAccordingPlayer));
                }
                else
                {
                    randHC = (Random.Range(1, HeightAccordingRide[MovementControl.Instance.rideIndex]));
                }

                float distance = 0;

                if (lastObsGO != null)
                {
                    if (BonusRideLocation.transform.position.x > (lastObsGO.transform.position.x - 1))
                    {
                        if (BonusRideLocation.transform.position.x < (lastObsGO.transform.position.x + lastObsLenght + 1))
                        {
                            distance = lastObsLenght + 2;
                        }
                    }
                }

                GameObject tObj = (GameObject)Instantiate(BonusGem, BonusRideLocation.transform.position + new Vector3(distance, randHC +0.5f, 0), BonusGem.transform.rotation);
                tObj.transform.parent = ParentsObject.transform;
            }
        }
    }


    #region ---------------------- Create Public

    /// <summary>
    /// Zeroing the counter makes the first bonus wait a full rideBonus distance.
    /// </summary>
    public void SetGenerateBonusRide()
    {
        this.GenerateBonusRide = true;
        this.lastBonusRide = 0;
    }

    /// <summary>
    /// Resumes obstacle generation after a boss. The zeroed counters make the next obstacle wait a
    /// full bco and the next atmospheric roll a full atom.
    /// </summary>
    public void SetActiveCreate()
    {
        lastObs = 0;
        lastAtom = 0;

        GenerateObs = true;
    }

    #endregion

    /// <summary>
    /// Chains pieces at the previous end point and loops until the newest end point lies past
    /// EndScenePoint, so each piece's Point must sit to the right of where the piece starts. The
    /// do-while always adds at least one piece.
    /// </summary>
    public void Generate()
    {
        do
        {
            // The current world has used its range, so the next world in Worlds starts, wrapping
            // to 0 after the last one, with a new range.
            if (Worlds[CurrentWorldIndex].createpart >= Worlds[CurrentWorldIndex].currentRange)
            {
                CurrentWorldIndex++;

                if (CurrentWorldIndex >= Worlds.Length)
                {
                    CurrentWorldIndex = 0;
                }

                ChangeWorld(CurrentWorldIndex);

                Worlds[CurrentWorldIndex].currentRange = Random.Range(Worlds[CurrentWorldIndex].Range.From, Worlds[CurrentWorldIndex].Range.To);
                Worlds[CurrentWorldIndex].createpart = 0;
            }

            Worlds[CurrentWorldIndex].createpart++;
            // Example with range 4: StartPrefab, two middle pieces, then EndPrefab, after which
            // the next call switches worlds. With a range of 1, only the StartPrefab is laid,
            // because the first branch wins.
            if (Worlds[CurrentWorldIndex].createpart == 1)
            {
                lastCreateObject = (GameObject)Instantiate(Worlds[CurrentWorldIndex].StartPrefab, new Vector3(lastObjectPoint.transform.position.x, 0, 0), Worlds[CurrentWorldIndex].StartPrefab.transform.rotation);
            }
            else
           if (Worlds[CurrentWorldIndex].createpart >= Worlds[CurrentWorldIndex].currentRange)
            {
                lastCreateObject = (GameObject)Instantiate(Worlds[CurrentWorldIndex].EndPrefab, new Vector3(lastObjectPoint.transform.position.x, 0, 0), Worlds[CurrentWorldIndex].EndPrefab.transform.rotation);
            }
            else
            {
                int index = Random.Range(0, Worlds[CurrentWorldIndex].GeneratePrefabs.Length);
                lastCreateObject = (GameObject)Instantiate(Worlds[CurrentWorldIndex].GeneratePrefabs[index], new Vector3(lastObjectPoint.transform.position.x, 0, 0), Worlds[CurrentWorldIndex].GeneratePrefabs[index].transform.rotation);
            }

            lastCreateObject.transform.parent = this.gameObject.transform;
            lastObjectPoint = lastCreateObject.GetComponent<EndPoint>().Point;


            // ------- Create others
            ComponentsLocation location = lastCreateObject.GetComponent<ComponentsLocation>();
            if (location != null)
            {
                if(Worlds[CurrentWorldIndex].AberPiade.Length > 0)
                {
                    for (int j = 0; j < location.AberPiade.Length; j++)
                    {
                        // Random.Range(0, 100) returns 0 to 99, so a value of 50 or less fills the
                        // slot in 51 of 100 cases.
                        int Ran = Random.Range(0, 100);
                        if (Ran <= 50)
                        {
                            GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].AberPiade[Random.Range(0, Worlds[CurrentWorldIndex].AberPiade.Length)], location.AberPiade[j].transform.position, location.AberPiade[j].transform.rotation);
                            sign.transform.parent = location.AberPiade[j].transform;
                        }
                    }
                }      

                if(Worlds[CurrentWorldIndex].Koche.Length > 0)
                {
                    for (int j = 0; j < location.Koche.Length; j++)
                    {
                        int Ran = Random.Range(0, 100);
                        if (Ran <= 50)
                        {
                            GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].Koche[Random.Range(0, Worlds[CurrentWorldIndex].Koche.Length)], location.Koche[j].transform.position, location.Koche[j].transform.rotation);
                            sign.transform.parent = location.Koche[j].transform;
                        }
                    }
                }

                if (Worlds[CurrentWorldIndex].Others.Length > 0)
                {
                    for (int j = 0; j < location.Others.Length; j++)
                    {
                        int Ran = Random.Range(0, 100);
                        if (Ran <= 50)
                        {
                            GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].Others[Random.Range(0, Worlds[CurrentWorldIndex].Others.Length)], location.Others[j].transform.position, location.Others[j].transform.rotation);
                            sign.transform.parent = location.Others[j].transform;
                        }
                    }
                }
                
                if (Worlds[CurrentWorldIndex].OthersLabeKhiabon.Length > 0)
                {
                    for (int j = 0; j < location.OthersLabeKhiabon.Length; j++)
                    {
                        int Ran = Random.Range(0, 100);
                        if (Ran <= 50)
                        {
                            GameObject sign = (GameObject)Instantiate(Worlds[CurrentWorldIndex].OthersLabeKhiabon[Random.Range(0, Worlds[CurrentWorldIndex].OthersLabeKhiabon.Length)], location.OthersLabeKhiabon[j].transform.position, location.OthersLabeKhiabon[j].transform.rotation);
                            sign.transform.parent = location.OthersLabeKhiabon[j].transform;
                        }
                    }
                }
                
            }
        } while (lastObjectPoint.transform.position.x <= EndScenePoint.transform.position.x);
    }

    public void ShowMeterUI(int Meter)
    {
        // Writes the same formatted milestone to both side texts.
        LeftShowMeter.text = RightShowMeter.text = Meter.ToString("###,##0");
    }

    // World
    public void ChangeWorld(int current)
    {
        // Applies the world's fog, then after delayStartStorm seconds turns DustStrom on or off.
        // Invoke calls the method by its name, so SetStorm and DisStorm must keep their names.
        DayNight.SetFog(Worlds[current].DayFog, Worlds[current].NightFog, Worlds[current].StartFog, Worlds[current].EndFog, 10);

        if(Worlds[current].Storm)
        {
            this.Invoke("SetStorm", Worlds[current].delayStartStorm);
        }
        else
        {
            this.Invoke("DisStorm", Worlds[current].delayStartStorm);
        }
    }

    public void SetStorm()
    {
        DustStrom.SetActive(true);
    }

    public void DisStorm()
    {
        DustStrom.SetActive(false);
    }

}
