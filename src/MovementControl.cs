using UnityEngine;
using UnityEngine.UI;


public class MovementControl : MonoBehaviour
{
    public GameObject defaultPlayerPosition;
    public double levelBaseCoin;
    public double levelBaseGem;
    public double levelCoin;
    public double levelGem;
    public GameObject Player;

    /// <summary>
    /// تغییرات میدن سمت سایر اسکریپت ها
    /// </summary>
    public int PlayerIndex = 0;


    /// <summary>
    /// نگه داری مختصات سمت محیط رانندگی
    /// </summary>
    public Rigidbody rg;
    /// <summary>
    /// انيماتور مربوط به هر كدام از مركب هاي بازي
    /// </summary>
    public Animator anim;

    /// <summary>
    /// پخش صدا در حالت پرش های پی در پی
    /// </summary>
    public bool firstJmp;
    /// <summary>
    /// نشان دهنده ی انجام شدن هر دو پرش
    /// </summary>
    public bool secJump;

    /// <summary>
    /// مجموع مركب هايي كه در بازي وجود دارد را در آن قرار مي دهيم
    /// </summary>
    public GameObject[] Rides;
    /// <summary>
    /// پارتیكلی كه هنگام سوار شدن به یک نردبان نمایش داده می شود.
    /// </summary>
    public GameObject ParticleRide;

    [Header("UI")]
    public ProgressBarControl Shield;
    public ProgressBarControl Reload;
    /// <summary>
    /// کلاس شمارش معکوس برای مفعول سوپر ایمن بودن
    /// </summary>
    public clockButton Forghon;
    /// <summary>
    /// کلاس شمارش معکوس برای مفعول همان مرکب قبلی
    /// </summary>
    public clockButton RideReuse;

    /// <summary>
    /// دایره ای كه همراه با پيشوند فوران( super jump) نمایش داده می شود .
    /// </summary>
    public Image ReShield;

    /// <summary>
    /// نمایش مقدار سکه در صفحه ی بازی
    /// </summary>
    public Text txtCoin;
    /// <summary>
    /// نمایش مقدار الماس در صفحه ی بازی
    /// </summary>
    public Text txtGem;

    public static MovementControl Instance;
    private Rigidbody PlayerRigid;
    private Animator PlayerAnim;
    private CapsuleCollider PlayerCollider;
    private GameObject Ride;
    private BaseRideControl brc;
    /// <summary>
    /// بدنه ی گوزن که متصل به بدنه ی کلی است
    /// </summary>
    private GameObject playerToDie;
    /// <summary>
    /// تشخیص موانع جلوی مسیر گوزن
    /// </summary>
    private GameObject headRay;
    /// <summary>
    /// پیشوند تشخیص موانع جلوی بعضی مرکب ها
    /// </summary>
    private GameObject rideHeadRay;
    /// <summary>
    /// سرعت اجسام در بازی
    /// </summary>
    private float oldSpeed;
    /// <summary>
    /// مقدار سکه فعلی
    /// </summary>
    public double coin;
    public double baseCoin;
    public double gem;
    public double baseGem;
    /// <summary>
    /// experimental
    /// </summary>
    private bool start;

    public AnimationEvents AE;

    [Header("UI GameOver")]
    public GameObject ReviveCounter;
    public AnimationEvents ReviveAE;
    public Text txtPriceGameOver;
    public ClockControl ClockGameOver;

    public Button BtnVideo;
    public Button BtnResume;
    public Button BtnCloseGameOver;

    public double[] GemForDie;

    private int die = 0;
    /// <summary>
    /// اگر گوزن مرده باشد. همه چیز متوقف می شود.
    /// </summary>
    private bool Dead = false;

    [Header("UI Wrapup")]
    public Text txtMeter;
    public Text txtCoinLevel;
    public Text txtGemLevel;
    public Text txtScore;

    public Text txtMeterBest;
    public Text txtMeterBestTotal;
    public Text txtCoinLevelBest;
    public Text txtGemLevelBest;
    public Text txtScoreBest;

    [Header("Particles")]
    public GameObject CoinParticle;
    public GameObject GemParticle;
    public GameObject ObsParticle;

    public GameObject ReviveParticle;

    [Header("Sounds")]
    public UnityEngine.Audio.AudioMixerGroup SoundChannel;
    public AudioClip CoinSound;
    public AudioClip GemSound;
    public AudioClip ObsSound;

    /// <summary>
    /// مشخص می کند کدام مرکب در حال استفاده شدن است.
    /// </summary>
    public int rideIndex = -1;
    /// <summary>
    /// مدت زمانی که پیشوند فوران فعال است.
    /// </summary>
    public float ForghonTime = 5;
    /// <summary>
    /// قیمت فوران
    /// </summary>
    public float priceForghon = 1;
    /// <summary>
    /// قیمت تعمیر مرکب مورد استفاده
    /// </summary>
    public float priceRideReuse = 5;

    private bool useRide;
    public int useRideIndex = -1;
    /// <summary>
    /// اگر بازی متوقف باشد این متغیر مثبت می شود.
    /// </summary>
    private bool pause;

    /// <summary>
    /// مقدار الماس جمع شده در مرحله ی فعلی
    /// </summary>
    public int LevelGem
    {
        get
        {
            // The stored value is a random base plus the count divided by 100, so the count comes
            // back as (levelGem - levelBaseGem) * 100. For example, a base of 4321.5 holding 7
            // gems gives 4321.57, which reads back as 7.
            return (int)System.Math.Round((levelGem - levelBaseGem) * 100, 0);
        }
        set
        {
            // Only zero re-draws the base, in the range 1000 to 10000. Any other value keeps the
            // current base and just rewrites the offset.
            if (value == 0)
            {
                levelBaseGem = Random.Range(1000f, 10000f);
            }
            levelGem = levelBaseGem + value / 100.0f;
        }
    }
    /// <summary>
    /// مقدار سکه جمع شده در مرحله ی فعلی
    /// </summary>
    public int LevelCoin
    {
        get
        {
            // This reverses the LevelCoin setter. Each collected coin adds 0.01, so 3 coins on a
            // base of 2000 gives 2000.03, which reads back as 3. Round to the nearest whole count
            // because float steps of 0.01 drift.
            return (int)System.Math.Round((levelCoin - levelBaseCoin) * 100, 0);
        }
        set
        {
            if (value == 0)
            {
                levelBaseCoin = Random.Range(1000f, 10000f);
            }
            levelCoin = levelBaseCoin + value / 100.0f;
        }
    }
    /// <summary>
    /// مقدار سکه
    /// </summary>
    public int Coin
    {
        // The total is stored as baseCoin plus count / 100. Rounding to the nearest whole count
        // keeps drift from losing a unit, so 5000.1299 gives 13 coins.
        get { return (int)System.Math.Round((coin - baseCoin) * 100, 0); }
    }
    /// <summary>
    /// قیمت هزینه ی فوران
    /// </summary>
    public int PriceForghon
    {
        // priceForghon is kept in hundredths like the coin balance. The default of 1 means 100
        // coins, which makes it comparable with Coin.
        get { return (int)System.Math.Round(priceForghon * 100, 0); }
    }
    /// <summary>
    /// قیمت هزینه ی تعمیر خودکار مرکب های قبلی
    /// </summary>
    public int PriceRideReuse
    {
        // With the default priceRideReuse of 5, this comes to 500 coins.
        get { return (int)System.Math.Round(priceRideReuse * 100, 0); }
    }
    /// <summary>
    /// مقدار الماس
    /// </summary>
    public int Gem
    {
        get { return (int)System.Math.Round((gem - baseGem) * 100, 0); }
    }
    /// <summary>
    /// افزایش مقدار سکه به اندازه ی 0.01 پس از برخورد با آنها
    /// </summary>
    public void AddCoin()
    {
        // One pickup is 0.01 in stored units, which is one coin as read by Coin. The run total and
        // the level total must both move by the same amount.
        coin += 0.01;
        levelCoin += 0.01;
        if (txtCoin != null)
        {
            txtCoin.text = Coin.ToString("###,##0");
        }
        // The Forghon button is only re-enabled while no ride is mounted and its countdown is
        // idle. rideIndex <= -1 is the only way this code marks that no ride is active.
        if (Coin >= PriceForghon
            && Forghon.CurrentState == State.Active
            && !Forghon.InUse
            && Forghon.btn.interactable == false
            && rideIndex <= -1)
        {
            Forghon.ButtonInteractable = true;
        }
        if (Coin >= PriceRideReuse
            && RideReuse.CurrentState == State.Active
            && !RideReuse.InUse
            && RideReuse.btn.interactable == false
            && rideIndex <= -1)
        {
            RideReuse.ButtonInteractable = true;
        }
    }
    /// <summary>
    /// افزایش مقدار الماس به اندازه ی 0.01 پس از برخورد با آنها
    /// </summary>
    public void AddGem()
    {
        gem += 0.01;
        levelGem += 0.01;
        if (txtGem != null)
        {
            txtGem.text = Gem.ToString("###,##0");
        }
    }
    /// <summary>
    /// افزایش مقدار سکه به اندازه ی فرال
    /// </summary>
    /// <param name="Amount">مقدار سکه</param>
    public void AddCoin(double Amount)
    {
        coin += Amount;
        if (txtCoin != null)
        {
            txtCoin.text = Coin.ToString("###,##0");
        }
        if (Coin >= PriceForghon
            && Forghon.CurrentState == State.Active
            && !Forghon.InUse
            && Forghon.btn.interactable == false
            && rideIndex <= -1)
        {
            Forghon.ButtonInteractable = true;
        }
        if (Coin >= PriceRideReuse
            && RideReuse.CurrentState == State.Active
            && !RideReuse.InUse
            && RideReuse.btn.interactable == false
            && rideIndex <= -1)
        {
            RideReuse.ButtonInteractable = true;
        }
    }
    /// <summary>
    /// افزایش مقدار الماس به اندازه ی فرال
    /// </summary>
    /// <param name="Amount">مقدار سکه</param>
    public void AddGem(double Amount)
    {
        gem += Amount;
        if (txtGem != null)
        {
            txtGem.text = Gem.ToString("###,##0");
        }
    }

    /// <summary>
    /// پارتیکل مورد نظر را در تابع پاس می دهیم تا در مختصات تعیین شده ظاهر شود.
    /// </summary>
    /// <param name="pos">مختصات</param>
    public void CreateParticleCoin(Vector3 pos)
    {
        Instantiate(CoinParticle, pos, new Quaternion()); Library.PlaySoundAtPoint(pos, SoundChannel, CoinSound);
    }
    /// <summary>
    /// پارتیکل مورد نظر را در تابع پاس می دهیم تا در مختصات تعیین شده ظاهر شود.
    /// </summary>
    /// <param name="pos">مختصات</param>
    public void CreateParticleGem(Vector3 pos)
    {
        Instantiate(GemParticle, pos, new Quaternion());
        Library.PlaySoundAtPoint(pos, SoundChannel, GemSound);
    }

    /// <summary>
    /// رویدادهای شمارش معکوس برای مفعول های فوران و تعمیر مرکب فعال می شوند
    /// </summary>
    public void Awake()
    {
        // This singleton is set in Awake so that other scripts can call Instance from their own
        // Start.
        Instance = this;
        // These subscriptions are made in Awake, before any countdown can change state. Forghon
        // and RideReuse must already be assigned, otherwise this throws.
        Forghon.ChangedStatus += new clockButton.ChangeStatus(Forghon_ChangedStatus);
        RideReuse.ChangedStatus += new clockButton.ChangeStatus(RideReuse_ChangedStatus);
    }

    /// <summary>
    /// سوار شدن مجدد بر مرکب قبلی
    /// </summary>
    public void useActiveRide()
    {
        // The button can still be pressed after the balance drops, so the price is checked again
        // here. If the player cannot pay, the button is disabled instead of mounting.
        if (Coin < PriceRideReuse)
        {
            RideReuse.ButtonInteractable = false;
            return;
        }
        // Payment happens before SetRide. SetRide returns early if a ride is already active, and
        // the coins are spent anyway in that case.
        AddCoin(-priceRideReuse);
        SetRide(useRideIndex);
        RideReuse.gameObject.SetActive(false);
    }

    /// <summary>
    /// بررسی وضعیت شمارش معکوس برای مرکس فعال استفاده شده در بازی
    /// </summary>
    /// <param name="arg">آرگومان شمارش معکوس</param>
    private void RideReuse_ChangedStatus(EventArgClock arg)
    {
        // On every countdown change, the button is locked if the player can no longer afford the
        // reuse. It is also locked if the countdown filled while a ride is mounted.
        if (Coin < PriceRideReuse)
        {
            RideReuse.ButtonInteractable = false;
        }
        if (arg.Status == State.Fill && rideIndex > -1)
        {
            RideReuse.ButtonInteractable = false;
        }
    }
    /// <summary>
    /// بررسی وضعیت شمارش معکوس برای مفعول فوران پس از پر شدن آن را باز.
    /// </summary>
    /// <param name="arg"></param>
    private void Forghon_ChangedStatus(EventArgClock arg)
    {
        if (Coin < PriceForghon)
        {
            Forghon.ButtonInteractable = false;
        }
        // When the Forghon countdown ends (Disable), the Forghon ride, which is index 4, is
        // dismounted. Its duration is therefore controlled by the clock, not by health.
        if (arg.Status == State.Disable)
        {
            if (rideIndex == 4)
            {
                ReleaseRide();
            }
        }
        else if (arg.Status == State.Fill && rideIndex > -1)
        {
            Forghon.ButtonInteractable = false;
        }
    }
    
    /// <summary>
    /// رشته ای رندوم که تعداد سکه ها و الماس ها هر بار با آن متفاوت باشد
    /// </summary>
    public void ResetGemCoin()
    {
        // Each base is drawn independently. The displayed balance is coin - baseCoin, so setting
        // coin equal to the base starts it at zero.
        baseCoin = Random.Range(1000f, 10000f);
        coin = baseCoin;
        baseGem = Random.Range(1000f, 10000f);
        gem = baseGem;

        // Assigning zero also re-draws the level bases.
        LevelCoin = 0;
        LevelGem = 0;
    }
    /// <summary>
    /// این متد برای متوقف کردن بازی استفاده می شود
    /// </summary>

    public void Pause()
    {
        PlayerAnim.enabled = false;
    }
    /// <summary>
    /// برای ادامه دادن بازی ،  انیمیشن ادامه پیدا می کند.
    /// </summary>

    public void Continue()
    {
        PlayerAnim.enabled = true;
    }

    public void Update()
    {
        // While paused, nothing runs, including death checks.
        if (EnvironmentGenerator.Instance.Pause)
        {
            return;
        }
        //تعیین سرعت بازی
        if (oldSpeed != EnvironmentGenerator.Instance.GameSpeed)
        {
            oldSpeed = EnvironmentGenerator.Instance.GameSpeed;
            if (rideIndex >= 0)
            {
                anim.SetFloat("Speed", Library.PercentValueMinMax(oldSpeed - 8, 10, 1, 1.8f));
            }
            PlayerAnim.SetFloat("Speed", Library.PercentValueMinMax(oldSpeed - 8, 10, 1, 1.8f));
        }
        if (rideIndex >= 0)
        {
            #region حرکت های مخصوص هر مرکب
            switch (rideIndex)
            {
                case 0:
                    {
                        // Ride 0 uses a double jump. Velocity is cleared before each impulse so
                        // that both jumps reach the same height whatever the current fall speed.
                        // secJump blocks a third jump until OnGround clears it.
                        if (Input.GetMouseButtonDown(0) && !secJump)
                        {
                            anim.SetInteger("Jump", 1);
                            rg.velocity = Vector3.zero;
                            if (firstJmp)
                            {
                                rg.AddForce(new Vector3(0, 9f, 0), ForceMode.VelocityChange);
                                secJump = true;
                            }
                            else
                            {
                                PlayerSoundControl.Instance.PlayMotorJump();
                                rg.AddForce(new Vector3(0, 11f, 0), ForceMode.VelocityChange);
                                firstJmp = true;
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        // Ride 1 rises only while the button is held. FixedUpdate applies the lift
                        // while start is true.
                        if (Input.GetMouseButtonDown(0))
                        {
                            start = true;
                        }
                        if (Input.GetMouseButtonUp(0))
                        {
                            start = false;
                        }
                    }
                    break;
                case 2:
                    {
                        // Ride 2 has the opposite control: it rises while the button is not
                        // pressed, and pressing stops the lift. SetRide starts it with start =
                        // true.
                        if (Input.GetMouseButtonDown(0))
                        {
                            start = false;
                        }
                        if (Input.GetMouseButtonUp(0))
                        {
                            start = true;
                        }
                    }
                    break;
                case 3:
                    {
                        // This is the same double jump as ride 0, but with a stronger first
                        // impulse (12 instead of 11).
                        if (Input.GetMouseButtonDown(0) && !secJump)
                        {
                            anim.SetInteger("Jump", 1);
                            rg.velocity = Vector3.zero;
                            if (firstJmp)
                            {
                                rg.AddForce(new Vector3(0, 9f, 0), ForceMode.VelocityChange);
                                secJump = true;
                            }
                            else
                            {
                                PlayerSoundControl.Instance.PlayMotorJump();
                                rg.AddForce(new Vector3(0, 12f, 0), ForceMode.VelocityChange);
                                firstJmp = true;
                            }
                        }
                    }
                    break;
                case 4:
                    {

                    }
                    break;
                case 5:
                    {

                    }
                    break;
                case 6:
                    {

                    }
                    break;
                default:
                    break;
            }
            #endregion
        }
        else
        {
            //اصلاح نقص در مکان قرار گیری گوزن
            if (Player.transform.position.z != defaultPlayerPosition.transform.position.z && EnvironmentGenerator.Instance.Meters > EnvironmentGenerator.Instance.startGap)
            {
                Player.transform.position = defaultPlayerPosition.transform.position;
            }
            //بررسی پرش های گوزن
            if (Input.GetMouseButtonDown(0) && !secJump)
            {
                // Action 2 to 5 picks a random jump animation, because Random.Range with ints
                // excludes the upper bound.
                PlayerAnim.SetInteger("Action", Random.Range(2, 6));
                PlayerRigid.velocity = Vector3.zero;
                if (firstJmp)
                {
                    // On foot, the second jump is weaker (7) than the first (11).
                    PlayerRigid.AddForce(new Vector3(0, 7f, 0), ForceMode.VelocityChange);
                    secJump = true;
                }
                else
                {
                    PlayerSoundControl.Instance.PlayParesh();
                    PlayerRigid.AddForce(new Vector3(0, 11f, 0), ForceMode.VelocityChange);
                    firstJmp = true;
                }
            }
        }
        // The collision check runs every unpaused frame, after input.
        CheckDie();
    }
    /// <summary>
    /// این متد تمام برخوردها و مدت زمان بی خطر بودن هر کدام از مرکب ها را چک می کند.
    /// </summary>
    private void CheckDie()
    {
        if (rideIndex >= 0)
        {
            // Each ride has its own forward reach for detecting a hit. Any index not listed here,
            // such as 3, keeps 0.5.
            float distanceRay = 0.5f;
            switch (rideIndex)
            {
                case 0:
                    {
                        distanceRay = 0.7f;
                    }
                    break;
                case 1:
                    {
                        distanceRay = 0.7f;
                    }
                    break;
                case 2:
                    {
                        distanceRay = 1.5f;
                    }
                    break;
                case 3:
                    {

                    }
                    break;
                case 4:
                    {
                        distanceRay = 1.5f;
                    }
                    break;
                case 5:
                    {
                        distanceRay = 1.0f;
                    }
                    break;
                case 6:
                    {
                        distanceRay = 1.0f;
                    }
                    break;
                default:
                    break;
            }
            //ray برای تمام مرکب هایی که روی زمین می باشند.
            Ray rayRide = new Ray(Ride.transform.position + new Vector3(0, 0.2f, 0), Ride.transform.forward);
            Debug.DrawRay(Ride.transform.position + new Vector3(0, 0.2f, 0), Ride.transform.forward * 5, Color.yellow);
            RaycastHit hitRide;
            Physics.Raycast(rayRide, out hitRide);
            if (hitRide.collider != null && hitRide.collider.CompareTag("Obstacle") && hitRide.distance < distanceRay)
            {
                // Ride 4 (Forghon) does not lose health from obstacles. It only ends when its
                // countdown does.
                if (rideIndex != 4)
                {
                    brc.DecHealth();
                }
                ObstaclesControl obstacle = hitRide.collider.gameObject.GetComponent<ObstaclesControl>();
                Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f + distanceRay, 0.5f, 0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                // The collider is disabled before Destroy, which only takes effect at the end of
                // the frame. This stops the same obstacle being hit again this frame by the second
                // ray.
                hitRide.collider.enabled = false;
                Destroy(obstacle.gameObject);
                if (brc.Health <= 0)
                {
                    ReleaseRide();
                }
                // At most one hit is handled per frame.
                return;
            }
            //رهگیر جداگانه برای برخی مرکبها
            rayRide = new Ray(rideHeadRay.transform.position, Ride.transform.forward);
            Physics.Raycast(rayRide, out hitRide);
            if (hitRide.collider != null && hitRide.collider.CompareTag("Obstacle") && hitRide.distance < distanceRay)
            {
                if (rideIndex != 4)
                {
                    brc.DecHealth();
                }
                ObstaclesControl obstacle = hitRide.collider.gameObject.GetComponent<ObstaclesControl>();
                Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f + distanceRay, 0.5f, 0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                Destroy(obstacle.gameObject);
                if (brc.Health <= 0)
                {
                    ReleaseRide();
                }
                return;
            }
        }
        else
        {
            //contorl ray in body's player
            Ray rayPlayer = new Ray(Player.transform.position + new Vector3(0, 0.2f, 0), Player.transform.forward);
            RaycastHit hitPlayer;
            Physics.Raycast(rayPlayer, out hitPlayer);
            // On foot, any obstacle within 0.5 ends the run. The obstacle is destroyed so that it
            // is not still in front of the player after a revive.
            if (hitPlayer.collider != null && hitPlayer.collider.CompareTag("Obstacle") && hitPlayer.distance < 0.5f)
            {
                Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f, 0.5f, 0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                Destroy(hitPlayer.collider.gameObject);
                dead();// die function call 
                return;
            }
            //contorl ray in head's player
            rayPlayer = new Ray(headRay.transform.position, Player.transform.forward);
            Physics.Raycast(rayPlayer, out hitPlayer);
            if (hitPlayer.collider != null && hitPlayer.collider.CompareTag("Obstacle") && hitPlayer.distance < 0.5f)
            {
                Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f, 0.5f, 0), ObsParticle.transform.rotation);
                Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
                Destroy(hitPlayer.collider.gameObject);
                dead();// die function call 
                return;
            }
        }
    }
    /// <summary>
    /// تابعی برای تصادف با مرکب برای مواردی که موجودیت رانندگی فعال و فعال کردن برای پایان بازی
    /// </summary>
    /// <param name="Col">بدنه ی گوزن</param>
    public void Die(GameObject Col)
    {
        // A hit while riding costs ride health instead of the run. Unlike CheckDie, this also
        // damages ride 4.
        if (rideIndex >= 0)
        {
            brc.DecHealth();
            ObstaclesControl obstacle = Col.GetComponent<ObstaclesControl>();
            Instantiate(ObsParticle, Player.transform.position + new Vector3(0.5f, 0.5f, 0), ObsParticle.transform.rotation);
            Library.PlaySoundAtPoint(Player.transform.position, SoundChannel, ObsSound);
            // This disables the obstacle's colliders, so it cannot register a second hit.
            obstacle.Destroy();
            if (brc.Health <= 0)
            {
                ReleaseRide();
            }
            return;
        }
        dead();
        Destroy(Col);
    }
    /// <summary>
    /// زمان پایان بازی ، نمایش صفحه پایان بازی
    /// </summary>
    private void dead()
    {
        PlayerSoundControl.Instance.PlayDie();
        Dead = true;
        // die counts the crashes in this run, and crash n is priced GemForDie[n - 1]. After one
        // crash per entry, the next one ends the run with no revive offer.
        die++;
        if (die > GemForDie.Length)
        {
            SaveAchievements();
            SetWarpup();
            SceneAndWindowController.Instance.Show("GameFinish");
            OurAdvertisingControl.ShowAgain();
        }
        else if (die <= 2)
        {
            CheckVideoToRevive();
            // GemForDie is in stored units, so 0.05 is shown as 5 gems.
            txtPriceGameOver.text = System.Math.Round(GemForDie[die - 1] * 100, 0).ToString("###");
            SceneAndWindowController.Instance.Show("GameOver");
        }
        else
        {
            BtnVideo.gameObject.SetActive(false);
            txtPriceGameOver.text = System.Math.Round(GemForDie[die - 1] * 100, 0).ToString("###");
            SceneAndWindowController.Instance.Show("GameOver");
        }
        // Pausing the generator freezes Update, and with it CheckDie, until Revive or Replay.
        EnvironmentGenerator.Instance.Pause = true;
        PlayerAnim.SetInteger("Action", -1);
    }
    /// <summary>
    /// ذخیره در سرورموجودی سکه و الماس برای ادامه مرحله ای دیگران در زمان شروع مجدد همان مرحله
    /// </summary>
    public void SaveAchievements()
    {
        // The amounts saved are the offsets from the random bases, which are the real balances.
        PublicDataControl.PDC.Gem = gem - baseGem;
        PublicDataControl.PDC.Coin = coin - baseCoin;
        PublicDataControl.PDC.Save();
    }
    /// <summary>
    /// فراخوانی صفحه زنده شدن پس از پایان بازی و در اختیار قرار دادن صفحه ادامه بازی
    /// </summary>
    /// <param name="pause">توقف زنده شدن</param>
    public void PreRevive(bool pause = false)
    {
        // pause = true means a resume without a death. Revive then skips the particle and the Dead
        // reset.
        this.pause = pause;
        SceneAndWindowController.Instance.Back();
        ReviveCounter.gameObject.SetActive(true);
    }
    /// <summary>
    /// زنده شدن گوزن از همان مکان شکست
    /// </summary>
    public void Revive()
    {
        if (pause == false)
        {
            Instantiate(ReviveParticle, Player.transform.position, new Quaternion());
            PlayerSoundControl.Instance.PlayRevive();
            Dead = false;
        }
        // A BossShooter may not exist in the scene, so it is checked before it is revived.
        PlayerAnim.SetInteger("Action", 0);
        if (BossShooter.Instance != null)
        {
            BossShooter.Instance.Revive();
        }
        EnvironmentGenerator.Instance.Pause = false;
        pause = false;
        Continue();
    }
    /// <summary>
    /// شروع بازی از مرحله اول و پاک کردن تمام اطلاعات مرحله فعلی
    /// </summary>
    public void Replay()
    {
        PlayerAnim.SetInteger("Action", 0);
        if (Dead)
        {
            Instantiate(ReviveParticle, Player.transform.position, new Quaternion());
        }
        Dead = false;
        // Zeroing the level counters also re-draws their bases. die is reset so that revive
        // pricing starts again from GemForDie[0].
        LevelCoin = 0; LevelGem = 0;
        RideReuse.SetDisable();
        RideReuse.gameObject.SetActive(false);
        PlayerSoundControl.Instance.PlayRevive();
        EnvironmentGenerator.Instance.Pause = false;
        die = 0;
        SceneAndWindowController.Instance.Back();
        Forghon.SetDisable();
        Continue();
        EnvironmentGenerator.Instance.GetRecord();
    }
    /// <summary>
    /// سوار شدن مجدد روی مرکب مورد نظر که قبلا استفاده شده است.
    /// </summary>
    /// <param name="Index">نشانه ی مرکب مورد استفاده شده</param>
    /// <param name="reuseTime">تعداد زمانی که برای استفاده مجدد وجود دارد</param>
    /// <param name="reusePrice">قیمت تعمیر و سوار شدن مجدد</param>
    public void UseRide(int Index, float reuseTime, float reusePrice)
    {
        // This only records which ride can be reused, its cooldown and its price. Mounting happens
        // later, through useActiveRide.
        useRide = true;
        useRideIndex = Index;
        RideReuse.DisableTime = reuseTime;
        priceRideReuse = reusePrice;
    }

    /// <summary>
    /// معرفی فرزند ها و رویدادها مورد نظر به کلاس های مربوطه
    /// </summary>
    public void Start()
    {
        headRay = Player.GetComponent<HeadRayLocation>().Location;
        PlayerAnim = Player.GetComponent<Animator>();
        PlayerRigid = Player.GetComponent<Rigidbody>();
        PlayerCollider = Player.GetComponent<CapsuleCollider>();
        AE = Player.GetComponent<AnimationEvents>();
        AE.OnExecuteAnimationEvent += new AnimationEvents.ExecuteAnimationEvent(AE_OnExecuteAnimationEvent);
        ClockGameOver.OnFill += new ClockControl.Fill(ClockGameOver_OnFill);
        // Events from previous scenes are cleared before subscribing, so a handler is never called
        // twice.
        TapsellControl.Instance.CleareEvents();
        TapsellControl.Instance.OnClickPlayVideo += new TapsellControl.ClickPlayVideo(Tapsell_OnClickPlayVideo);
        TapsellControl.Instance.OnFinishADPlay += new TapsellControl.FinishADPlay(Tapsell_OnFinishADPlay);
        BtnResume.onClick.AddListener(() =>
        {
            Resume();
        });
        BtnCloseGameOver.onClick.AddListener(() =>
        {
            // Closing the game-over window does the same as letting its countdown run out.
            ClockGameOver_OnFill();
        });
        // This starts both level counters at zero with fresh bases.
        LevelCoin = LevelGem = 0;
        ReviveAE.OnExecuteAnimationEvent += new AnimationEvents.ExecuteAnimationEvent(ReviveAE_OnExecuteAnimationEvent);
    }
    /// <summary>
    /// رویداد مربوط به اتمام انیمیشن زنده شدن و حرکت به سمت بازی
    /// </summary>
    /// <param name="Param"></param>
    private void ReviveAE_OnExecuteAnimationEvent(string Param)
    {
        if (Param == "endRevive")
        {
            ReviveCounter.gameObject.SetActive(false);
            Revive();
        }
    }
    /// <summary>
    /// بازگرداندن به بازی در ازای پرداخت الماس
    /// </summary>
    private void Resume()
    {
        // If revives are exhausted, the run is finished instead of charging.
        if (die > GemForDie.Length)
        {
            SaveAchievements();
            SceneAndWindowController.Instance.Back();
            SetWarpup();
            SceneAndWindowController.Instance.Show("GameFinish");
            OurAdvertisingControl.ShowAgain();
            return;
        }
        else if (gem - baseGem >= GemForDie[die - 1])
        {
            AddGem(-GemForDie[die - 1]);
            PreRevive(false);
        }
        else
        {
            SceneAndWindowController.Instance.Back();
            SetWarpup();
            SceneAndWindowController.Instance.Show("GameFinish");
            OurAdvertisingControl.ShowAgain();
        }
        // This also runs after a paid revive, so the lowered gem balance is saved.
        SaveAchievements();
    }

    private void Tapsell_OnFinishADPlay(string Source, bool complete, int Award, SellPrice Coin)
    {
        // The ad event is shared, so the source button name tells the revive video apart from
        // other ad buttons.
        if (Source == BtnVideo.name)//بازگشت به بازی از طریق پخش ویدئو مورد نظر
        {
            if (complete)//نمایش تبلیغ به صورت کامل
            {
                SaveAchievements();
                PreRevive(false);
            }
            else
            {
                // A skipped video resumes the game-over countdown, which was paused when the video
                // started.
                ClockGameOver.Pause = false;//لغو توقف شمارش معکوس بازگشت به بازی
            }
        }
        else if (Source == "btnPlayFreeCoin")//بازگشت به بازی از طریق نمایش تبلیغ بدون الماس شکسته شده
        {
            if (complete)
            {
                MSGBox.Instance.Show(string.Format("مقدار {0} سکه به شما تعلق گرفت", (int)System.Math.Round(Coin.Value * 100, 0)));
                MSGBox.Instance.ShowButton("تایید");
                MSGBox.Instance.SetAction(() =>
                {
                    SceneAndWindowController.Instance.Back();
                });
                // The reward is in stored units, so 0.5 is 50 coins.
                PublicDataControl.PDC.AddCoin((int)System.Math.Round(Coin.Value * 100, 0));
                PublicDataControl.PDC.Save();
                ShowCG.Instance.Refresh();
            }
        }
    }
    /// <summary>
    /// قبل از پخش ویدئو تایمر توقف مجدد برایش فعال میشود
    /// </summary>
    /// <param name="Source"></param>
    private void Tapsell_OnClickPlayVideo(string Source)
    {
        if (Source != BtnVideo.name)
        {
            return;
        }
        // The game-over countdown is frozen while the revive video plays, so the offer cannot
        // expire during the ad.
        ClockGameOver.Pause = true;
    }

    /// <summary>
    /// باز نمودن صفحه ی پایان بازی پس از پر شدن شمارش معکوس 
    /// </summary>
    private void ClockGameOver_OnFill()
    {
        SetWarpup();
        SceneAndWindowController.Instance.Back();
        SceneAndWindowController.Instance.Show("GameFinish");
        OurAdvertisingControl.ShowAgain();
        SaveAchievements();
    }

    /// <summary>
    /// نمایش آمار پایان بازی در صفحه ی پایان بازی
    /// </summary>
    public void SetWarpup()
    {
        int score = 0;
        txtMeter.text = System.Math.Round(EnvironmentGenerator.Instance.Meters, 0).ToString("###,##0");
        txtCoinLevel.text = LevelCoin.ToString();
        txtGemLevel.text = LevelGem.ToString();
        // Score = meters * 10 + coins * 2 + gems * 100. For example, 250 m, 40 coins and 3 gems
        // gives 2500 + 80 + 300 = 2880.
        score = (int)System.Math.Round(EnvironmentGenerator.Instance.Meters * 10 + LevelCoin * 2 + LevelGem * 100, 0);
        txtScore.text = score.ToString("###,##0");

        History history = new History();
        // Records are loaded before comparing, so the best values only ever go up and the totals
        // add to the stored ones.
        history.Reload();
        if (history.BestScore < score)
            history.BestScore = score;
        if (history.BestMeter < System.Math.Round(EnvironmentGenerator.Instance.Meters, 0))
            history.BestMeter = (int)System.Math.Round(EnvironmentGenerator.Instance.Meters, 0);
        history.TotalCoin += LevelCoin;
        history.TotalGem += LevelGem;
        history.TotalMeter += (int)System.Math.Round(EnvironmentGenerator.Instance.Meters, 0);

        history.SaveInServer = false;
        history.Save();

        txtCoinLevelBest.text = history.TotalCoin.ToString("###,##0");
        txtGemLevelBest.text = history.TotalGem.ToString("###,##0");

        txtMeterBestTotal.text = history.TotalMeter.ToString("###,##0");
        txtMeterBest.text = history.BestMeter.ToString("###,##0");
        txtScoreBest.text = history.BestScore.ToString("###,##0");
    }
    /// <summary>
    /// بررسی وضعیت تبلیغ در تپسل
    /// </summary>
    public void CheckVideoToRevive()
    {
        TapsellControl.Instance.RefreshButton(BtnVideo, true);
    }

    public void SetInitPlayer()
    {
    }

    /// <summary>
    /// رویداد تابعی برای انیمیشن های مورد نظر
    /// </summary>
    /// <param name="Param">دستور های پاس داده شده</param>
    private void AE_OnExecuteAnimationEvent(string Param)
    {
        switch (Param)
        {
            case "startAnimRide7":
                {
                    if (anim != null)
                    {
                        anim.enabled = true;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// سوار مرکب شدن گوزن
    /// </summary>
    /// <param name="Index">نام مرکب مورد نظر</param>
    public void SetRide(int Index)
    {
        // Only one ride can be active at a time. A second request is ignored.
        if (rideIndex > -1)
        {
            return;
        }
        if (Index == 4)//mode 4 مخصوص فوران
        {
            // Forghon is paid here. If the balance is too low, nothing happens.
            if (Coin >= PriceForghon)
            {
                AddCoin(-(PriceForghon / 100.0f));
            }
            else
            {
                return;
            }
        }
        PlayerSoundControl.Instance.PlayRide(Index);
        Instantiate(ParticleRide, Player.transform.position, Player.transform.rotation);
        Forghon.ButtonInteractable = false;
        if (RideReuse.btn != null)
        {
            RideReuse.ButtonInteractable = false;
        }
        EnvironmentGenerator.Instance.GenerateBonusRide = false;
        rideIndex = Index;
        // The deer stops being simulated on its own and becomes a child of the ride. Only the
        // ride's Rigidbody moves it, and only the ride's rays detect hits.
        PlayerRigid.useGravity = false;
        PlayerRigid.isKinematic = true;
        PlayerCollider.enabled = false;
        Ride = (GameObject)Instantiate(Rides[Index], Player.transform.position, Rides[Index].transform.rotation);
        // The ride prefab must have playerLocation and HeadRayLocation components. Without them,
        // this throws after the ride has already been instantiated.
        Player.transform.parent = Ride.GetComponent<playerLocation>().Location.transform;
        rideHeadRay = Ride.GetComponent<HeadRayLocation>().Location;
        Player.transform.localPosition = Vector3.zero;
        ShadowControl.Instance.Target = Ride;
        anim = Ride.GetComponentInChildren<Animator>();
        rg = Ride.GetComponent<Rigidbody>();
        brc = Ride.GetComponent<BaseRideControl>();
        PlayerAnim.SetInteger("Ride", Index);
        PlayerAnim.SetInteger("Action", 0);
        if (Index == 2)
        {
            start = true;
        }
    }
    /// <summary>
    /// آزاد کردن مرکب پس از استفده از آن
    /// </summary>
    public void ReleaseRide()
    {
        // If a ride was registered for reuse, the reuse button is shown the first time. On later
        // releases, it is re-enabled only when the cooldown is idle and the player can afford it.
        if (useRideIndex >= 0)
        {
            if (RideReuse.gameObject.activeSelf == false)
            {
                RideReuse.gameObject.SetActive(true);
            }
            else if (RideReuse.CurrentState == State.Active && !RideReuse.InUse && Coin >= PriceRideReuse)
            {
                RideReuse.ButtonInteractable = true;
            }
            if (RideReuse.btn != null)
            {
                RideReuse.SetAction(() =>
                {
                    useActiveRide();
                });
            }
        }
        Shield.gameObject.SetActive(false);
        brc = null;
        // rideIndex must go back to -1 before the checks below, because the button rules treat -1
        // as "on foot".
        rideIndex = -1;
        Player.transform.parent = null;
        PlayerRigid.useGravity = true;
        PlayerRigid.isKinematic = false;
        PlayerCollider.enabled = true;
        Destroy(Ride);
        EnvironmentGenerator.Instance.SetGenerateBonusRide();
        start = false;
        if (Forghon.CurrentState == State.Active && !Forghon.InUse && Coin >= PriceForghon)
        {
            Forghon.ButtonInteractable = true;
        }
        ShadowControl.Instance.Target = Player;
        // The deer is put back facing its default direction and lane, keeping its current height
        // so that it can fall to the ground.
        Player.transform.eulerAngles = new Vector3(0, 90, 0);
        Player.transform.position = new Vector3(defaultPlayerPosition.transform.position.x, Player.transform.position.y, defaultPlayerPosition.transform.position.z);
    }

    /// <summary>
    /// تابعی برای مشخص کردن پرش های هر مرکب
    /// </summary>
    public void OnGround()
    {
        //حالت پرش های پی در پی
        firstJmp = secJump = false;
        // The jump flags are reset even when dead, so the player does not stay locked out of
        // jumping after a revive.
        if (Dead)
        {
            return;
        }
        if (rideIndex >= 0)//وضعیت پرش در انجام پرش با مرکب
        {
            switch (rideIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    {
                        anim.SetInteger("Jump", 0);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            PlayerAnim.SetInteger("Action", 0);
        }
    }

    /// <summary>
    /// اعمال نیرو به مرکب
    /// </summary>
    public void FixedUpdate()
    {
        //experimental
        if (rideIndex == 1 && start)
        {
            // Acceleration ignores mass. Ride 1 gets a stronger lift (60) than ride 2 (40) while
            // start is true.
            rg.AddForce(new Vector3(0, 60, 0), ForceMode.Acceleration);
        }
        if (rideIndex == 2 && start)
        {
            rg.AddForce(new Vector3(0, 40, 0), ForceMode.Acceleration);
        }
    }
}
