/*
 * Runs a player motorbike in Unity. Each frame it reads tilt, keyboard, touch, head-tilt or
 * gamepad input, then drives the bike through wheel torque (VR path) or direct rigidbody velocity
 * (non-VR path). It also feeds two Animators (bike and rider) the "special", "Hit", "Turn" and
 * "crash" parameters, and handles pickups, cash awards and crashes. Update sends PlayerPrefs
 * "mode" 1 and 2 to VrUpdate and everything else to NonVRUpdate; both paths first poll touches
 * through StuntButoon and FireButoon, so Fire_Btn and Stunt_Btn hold this frame's values before
 * they are read. A crash sets game_over, swaps in the ragdoll, slows time, and starts SetGameOver,
 * which later sets game_control.gameOver.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BikeControl : MonoBehaviour
{
    public WheelCollider wheel_front;

    public WheelCollider wheel_back;

    public Texture[] Rider_Tex;

    public Texture[] bike1_Tex;

    public Texture[] bike2_Tex;

    /// <summary>
    /// Two nitro effect objects that are switched on and off together; nos_[0].active is the flag
    /// both update paths check, so the array needs at least two elements.
    /// </summary>
    public GameObject[] nos_;

    public float tilt_speed;

    /// <summary>
    /// Bike animator. The code reads and writes its "special", "Hit", "speed", "Turn" and "crash"
    /// parameters; once "crash" is true, all driving logic in the update paths is skipped.
    /// </summary>
    public Animator anim;

    /// <summary>
    /// Rider animator. It gets the same "special", "Hit" and "Turn" values as the bike animator,
    /// and "special" 3 on it blocks new stunt requests.
    /// </summary>
    public Animator anim_biker;

    /// <summary>
    /// Target speed in km/h while boosting; speed_ is set to this value while the boost is held.
    /// </summary>
    public float max_speed;

    /// <summary>
    /// Target speed in km/h without boost. In VrUpdate it is also the divisor that scales steering
    /// by current speed.
    /// </summary>
    public float norm_speed;

    public float brake_torq;

    /// <summary>
    /// Current target speed in km/h. It switches between norm_speed and max_speed, and the HUD and
    /// drive logic compare against it.
    /// </summary>
    public float speed_;

    /// <summary>
    /// Degrees of rider lean per unit of steering; the lean is multiplied by a further 1.3 when
    /// applied.
    /// </summary>
    public float tilt_max;

    /// <summary>
    /// Degrees of rider yaw per unit of steering, added around a base of 180 on biker_angle.
    /// </summary>
    public float look_max;

    /// <summary>
    /// Ragdoll enabled on a crash; rg_doll_rigid is the body inside it that takes the bike's
    /// velocity and the crash force, and becomes the camera target.
    /// </summary>
    public GameObject rg_doll;

    public GameObject rg_doll_rigid;

    /// <summary>
    /// Visible rider body, hidden when the ragdoll takes over.
    /// </summary>
    public GameObject cur_body_hide;

    /// <summary>
    /// Follow camera. distance_set changes with boost state, and target and x_angle are changed on
    /// a crash.
    /// </summary>
    public SmoothFollow maincam;

    public GameControl game_control;

    /// <summary>
    /// This bike's own crash flag. game_control.gameOver is separate and is set either after the
    /// SetGameOver delay or at once on Hurdle contact.
    /// </summary>
    public bool game_over;

    /// <summary>
    /// Base motor torque. VrUpdate applies it negated, and multiplies it by 400.5 during boost.
    /// </summary>
    public float m_torq;

    /// <summary>
    /// False until the bike animator reaches "Base Layer.drivestart"; until then no drive force,
    /// velocity or steering is applied.
    /// </summary>
    public bool start_;

    public AudioClip eng_start;

    public AudioClip eng_drive;

    public AudioClip crash_clip;

    public AudioSource cheer;

    /// <summary>
    /// Armed when a stunt is requested, and consumed once the bike animator is in "Base
    /// Layer.Action", so each stunt pays 10 cash once.
    /// </summary>
    public bool cheer_;

    /// <summary>
    /// Stunt number written to "special". It cycles 1, 2, 3, 4, 1 after each paid stunt.
    /// </summary>
    private int special_action;

    public Texture help_;

    public Texture help_1;

    public BikerControl biker_;

    public GameObject biker_angle;

    public float left_right;

    public CamRayCast camRay;

    public GameObject cam1;

    public GameObject cam2;

    public TextMesh km_h;

    public TextMesh km_;

    /// <summary>
    /// Toggled once a second by showhelp while help is not dismissed. While true, the engine loop
    /// is not restarted, and NonVrOnGUI draws the help textures.
    /// </summary>
    public bool help_bool;

    /// <summary>
    /// Steering value. In VrUpdate a.x is steering scaled by 100 and rounded; in NonVRUpdate it is
    /// the filtered tilt doubled, or the raw Horizontal axis in the editor.
    /// </summary>
    public Vector3 a;

    /// <summary>
    /// Measured speed in km/h (rigidbody speed times 3.6). It is shown on the HUD and scales the
    /// crash force.
    /// </summary>
    private float speed_cur;

    /// <summary>
    /// Speed in km/h that NonVRUpdate ramps toward speed_ at 20 km/h per second and then writes
    /// into the rigidbody velocity.
    /// </summary>
    public float new_speed;

    /// <summary>
    /// Cooldown in seconds after any cash award. While it is positive, OnTriggerStay pays nothing
    /// for passing cars.
    /// </summary>
    private float cash_time;

    /// <summary>
    /// Steering before doubling. NonVRUpdate uses it for rider lean and the "Turn" parameter.
    /// </summary>
    public Vector3 aNew;

    public float AccelerometerUpdateInterval;

    public float LowPassKernelWidthInSeconds;

    public bool nitros_enabled;

    /// <summary>
    /// Fraction of the gap to the new reading that each filter step closes: 0.125 / 1 = 0.125 with
    /// the defaults.
    /// </summary>
    private float LowPassFilterFactor;

    private Vector3 lowPassValue;

    public Vector2 _axis_gamepad;

    public GUIStyle text_;

    public GUIStyle boost_btn;

    public GUIStyle stunt_btn;

    /// <summary>
    /// While positive, stunt requests are held back; shooting sets it to 2 s (gamepad) or 5 s
    /// (touch).
    /// </summary>
    public float stunt_timer;

    public GUIStyle punch_btn;

    public GUIStyle kick_btn;

    public GUIStyle shoot_btn;

    public GUIStyle meeter_;

    public GUIStyle meeter_km;

    public GUIStyle ammo_style;

    /// <summary>
    /// Boost percentage from 0 to 100. Each Boost pickup adds 35, capped at 100, and NonVRUpdate
    /// drains 10 per second while boosting.
    /// </summary>
    public float boost_amoutn;

    public bool showUi_;

    /// <summary>
    /// kick, punch and shoot_ are set by the pad message methods and read by GamePadControl.
    /// </summary>
    public bool kick;

    public bool punch;

    public bool shoot_;

    public GameObject showcash_anim;

    public GameObject showcash_anim10;

    public GameObject showcash_anim15;

    public HitBikerControl HitBiker_control;

    public AudioSource ohNo;

    public AudioSource ammo_collect;

    public AudioSource nitros_;

    [NonSerialized]
    public static bool ads_bool;

    /// <summary>
    /// Found by name "Ads" in Update, which repeats the search every frame while nothing is found.
    /// </summary>
    public GameObject ads_;

    private float fingerDownTime;

    /// <summary>
    /// Count of new boost-zone touches made while tapTimeWindow is positive; it restarts at 1 when
    /// the window is zero.
    /// </summary>
    public int tapCount;

    public float tapTimeWindow;

    /// <summary>
    /// Boost button area in screen pixels with y measured from the top, matching GUI coordinates;
    /// it is built in Awake.
    /// </summary>
    public Rect touchZone;

    public bool touchPad;

    /// <summary>
    /// Finger id that currently holds the boost button, or -1 when none does.
    /// </summary>
    public int lastFingerId;

    public float tapTimeDelta;

    /// <summary>
    /// True while the boost is held. It is set by touch in FireButoon, by Fire_pad, or by HeadNod
    /// in VR mode 1.
    /// </summary>
    public bool Fire_Btn;

    /// <summary>
    /// True only in the frame a finger claims the boost zone with a Began touch.
    /// </summary>
    public bool Fire_Btn_down;

    /// <summary>
    /// Reference GUI width; together with Sheight it gives the 1280 x 800 layout that NonVrOnGUI
    /// draws in.
    /// </summary>
    public float Swidth;

    public float Sheight;

    public Vector2 ratio;

    public int StunttapCount;

    public float StunttapTimeWindow;

    /// <summary>
    /// Stunt button area in screen pixels, top-left origin, placed above touchZone by Awake.
    /// </summary>
    public Rect StunttouchZone;

    public bool StunttouchPad;

    /// <summary>
    /// Finger id that currently holds the stunt button, or -1 when none does.
    /// </summary>
    public int StuntlastFingerId;

    public float StunttapTimeDelta;

    /// <summary>
    /// True while the stunt is held. It is set by touch, by stunt_pad, by HeadNod, or by the T key
    /// in the editor.
    /// </summary>
    public bool Stunt_Btn;

    public bool Stunt_Btn_down;

    public BikeControl()
    {
        max_speed = 220f;
        norm_speed = 140f;
        brake_torq = 500f;
        tilt_max = 30f;
        look_max = 15f;
        m_torq = 1050f;
        special_action = 1;
        AccelerometerUpdateInterval = 0.125f;
        LowPassKernelWidthInSeconds = 1f;
        // Computed once from the two defaults just assigned, giving 0.125; later changes to either
        // field do not update it.
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
        lowPassValue = Vector3.zero;
        lastFingerId = -1;
        tapTimeDelta = 0.3f;
        StuntlastFingerId = -1;
        StunttapTimeDelta = 0.3f;
    }

    public virtual void Start()
    {
        // Seeds the filter with the current reading, so the first filtered values do not ramp up
        // from zero.
        lowPassValue = Input.acceleration;
        speed_ = norm_speed;
        Vector3 velocity = GetComponent<Rigidbody>().velocity;
        // Small initial forward push on z, so the bike is already moving when the start animation
        // runs.
        velocity.z = 1.2f;
        GetComponent<Rigidbody>().velocity = velocity;
        // Sound preference 0 means sound on throughout this class.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            cheer.Play();
            StartCoroutine_Auto(BikeEngine());
        }
        // The help overlay blinks until the first 100 award cancels it.
        if (PlayerPrefs.GetInt("Help", 0) == 0)
            InvokeRepeating("showhelp", 1, 1);
    }

    /// <summary>
    /// Waits 8 s of scaled time, then shows help, pauses the engine sound and sets timeScale to 0.
    /// At that scale, deltaTime-driven countdowns and WaitForSeconds coroutines stop advancing
    /// until the time scale is raised again.
    /// </summary>
    public virtual System.Collections.IEnumerator helpPause()
    {
        yield return new WaitForSeconds(8f);
        help_bool = true;
        GetComponent<AudioSource>().Pause();
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Flips help_bool; Start repeats it every second, so the help overlay blinks on and off.
    /// </summary>
    public virtual void showhelp()
    {
        if (!help_bool)
            help_bool = true;
        else
            help_bool = false;
    }

    /// <summary>
    /// Mode 0 starts the driving loop at once. Other modes wait 1.3 s, play the start clip for 3 s
    /// and then switch to the driving clip; all waits use scaled time.
    /// </summary>
    public virtual System.Collections.IEnumerator BikeEngine()
    {
        if (PlayerPrefs.GetInt("mode") == 0)
        {
            GetComponent<AudioSource>().clip = eng_drive;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            yield return new WaitForSeconds(1.3f);
            GetComponent<AudioSource>().clip = eng_start;
            GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(3f);
            GetComponent<AudioSource>().clip = eng_drive;
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Exponential smoothing of tilt. Example with factor 0.125: previous x 0 and reading 0.8 give
    /// 0.1; a second identical reading gives 0.1 + 0.125 × 0.7 = 0.1875.
    /// </summary>
    public virtual Vector3 LowPassFilterAccelerometer()
    {
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
        return lowPassValue;
    }

    /// <summary>
    /// Zeroes this transform's local rotation after Update and animation each frame, and
    /// FixedUpdate does the same, so rotation written to this object in Update is gone by rendering
    /// time; visible lean comes from biker_angle instead.
    /// </summary>
    public virtual void LateUpdate()
    {
        Vector3 localEulerAngles = gameObject.transform.localEulerAngles;
        localEulerAngles.x = 0f;
        gameObject.transform.localEulerAngles = localEulerAngles;
        Vector3 localEulerAngles2 = gameObject.transform.localEulerAngles;
        localEulerAngles2.y = 0f;
        gameObject.transform.localEulerAngles = localEulerAngles2;
        Vector3 localEulerAngles3 = gameObject.transform.localEulerAngles;
        localEulerAngles3.z = 0f;
        gameObject.transform.localEulerAngles = localEulerAngles3;
    }

    public virtual void FixedUpdate()
    {
        Vector3 localEulerAngles = gameObject.transform.localEulerAngles;
        localEulerAngles.x = 0f;
        gameObject.transform.localEulerAngles = localEulerAngles;
        Vector3 localEulerAngles2 = gameObject.transform.localEulerAngles;
        localEulerAngles2.y = 0f;
        gameObject.transform.localEulerAngles = localEulerAngles2;
        Vector3 localEulerAngles3 = gameObject.transform.localEulerAngles;
        localEulerAngles3.z = 0f;
        gameObject.transform.localEulerAngles = localEulerAngles3;
    }

    public virtual void Update()
    {
        if (!ads_)
            ads_ = GameObject.Find("Ads");
        // Modes 1 and 2 take the VR path; every other value, including a missing key read as 0,
        // takes the touch path.
        if (PlayerPrefs.GetInt("mode") == 1 || PlayerPrefs.GetInt("mode") == 2)
            VrUpdate();
        else
            NonVRUpdate();
    }

    public virtual void VrUpdate()
    {
        if (game_over && PlayerPrefs.GetInt("Sound", 0) == 0 && nitros_.isPlaying)
            nitros_.Stop();
        // Counts down the cash cooldown even while paused, because this step runs before the pause
        // check.
        if (!(cash_time <= 0f))
            cash_time -= Time.deltaTime;
        // While paused, only the engine sound is paused; no driving, HUD or game-over braking
        // runs.
        if (game_control.pause_)
        {
            if (GetComponent<AudioSource>().isPlaying)
                GetComponent<AudioSource>().Pause();
        }
        else
        {
            // World z divided by 200 gives kilometres; for example z 3000 shows "15 km".
            float distance_km = gameObject.transform.position.z / 200f;
            // The speed readout never shows more than the target: measured speed is shown below
            // speed_, and speed_ itself otherwise.
            if (speed_cur < speed_)
            {
                km_h.text = RuntimeServices.op_Addition(speed_cur.ToString("F0"), " km/h");
                km_.text = RuntimeServices.op_Addition(distance_km.ToString("F0"), " km");
            }
            else
            {
                km_h.text = RuntimeServices.op_Addition(speed_.ToString("F0"), " km/h");
                km_.text = RuntimeServices.op_Addition(distance_km.ToString("F0"), " km");
            }
            // The high score is written to PlayerPrefs every frame the distance exceeds it.
            if (distance_km > PlayerPrefs.GetFloat("HighScore", 0f))
                PlayerPrefs.SetFloat("HighScore", distance_km);
            StuntButoon();
            FireButoon();
            if (!GetComponent<AudioSource>().isPlaying && !game_over && !help_bool)
                GetComponent<AudioSource>().Play();
            // Speed in m/s times 3.6 gives km/h; 25 m/s reads as 90 km/h.
            float magnitude = GetComponent<Rigidbody>().velocity.magnitude;
            float speed_kmh = magnitude * 3.6f;
            speed_cur = speed_kmh;
            Vector3 steering = Input.acceleration * 2f;
            if (Application.isEditor)
            {
                steering.x = Input.GetAxis("Horizontal");
            }
            // Steering vectors longer than 1 are scaled down to length 1.
            if (!(steering.sqrMagnitude <= 1f))
                steering.Normalize();
            // Steering grows with speed up to 120 km/h and is halved from there on. Example: x 0.4
            // at 70 km/h gives 0.4 × 70/140 × 1.5 = 0.3; x 0.4 at 140 km/h gives 0.4 × 0.5 × 1 ×
            // 1.5 = 0.3.
            if (!(speed_kmh >= 120f))
                steering.x = steering.x * speed_kmh / norm_speed * 1.5f;
            else
                steering.x = steering.x * 0.5f * (speed_kmh / norm_speed) * 1.5f;
            // Stored as a whole-number percentage, so steering 0.3 becomes 30.
            a.x = Mathf.Round(steering.x * 100f);
            if (!anim.GetBool("crash"))
            {
                // Boost needs the button, a started bike and some boost left. Nitro visuals, the
                // higher engine pitch and the closer camera wait until the bike animator actually
                // reaches "Base Layer.Nitro".
                if (Fire_Btn && start_ && !(boost_amoutn <= 0f))
                {
                    anim.SetInteger("special", 25);
                    anim_biker.SetInteger("special", 25);
                    speed_ = max_speed;
                    float tilt = tilt_max * steering.x;
                    Vector3 eulerAngles = gameObject.transform.eulerAngles;
                    eulerAngles.z = tilt;
                    gameObject.transform.eulerAngles = eulerAngles;
                    wheel_back.brakeTorque = 0f;
                    wheel_front.motorTorque = -400.5f * m_torq;
                    if (!nos_[0].active)
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Nitro"))
                        {
                            nos_[0].active = true;
                            nos_[1].active = true;
                            // The pitch check makes the nitro sound start only on the frame the
                            // pitch first changes, not every frame.
                            if (GetComponent<AudioSource>().pitch != 1.6f && PlayerPrefs.GetInt("Sound", 0) == 0)
                                nitros_.Play();
                            GetComponent<AudioSource>().pitch = 1.6f;
                            maincam.distance_set = 5f;
                        }
                    }
                }
                else if (GetComponent<AudioSource>().pitch != 1f)
                {
                    GetComponent<AudioSource>().pitch = 1f;
                    if (PlayerPrefs.GetInt("Sound", 0) == 0)
                        nitros_.Stop();
                }
                // Runs after the boost step, so the front motor torque left in effect is the one
                // set here: drive torque below the target speed, and a light brake with no torque
                // at or above it.
                if (!(speed_kmh >= speed_) && start_)
                {
                    wheel_back.brakeTorque = 0f;
                    wheel_front.brakeTorque = 0f;
                    wheel_front.motorTorque = -1f * m_torq;
                }
                else
                {
                    wheel_back.brakeTorque = 300f;
                    wheel_front.brakeTorque = 300f;
                    wheel_front.motorTorque = 0f;
                }
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.drivestart"))
                    start_ = true;
                // Reaching the Action state pays the pending stunt once and moves to the next
                // stunt number.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Action"))
                {
                    Stunt_Btn = false;
                    if (cheer_)
                    {
                        if (cheer_)
                            CashHandle(10);
                        cheer_ = false;
                        if (special_action < 4)
                            special_action++;
                        else
                            special_action = 1;
                    }
                }
                if (!(stunt_timer <= 0f))
                    stunt_timer -= Time.deltaTime;
                // A stunt request starts only without boost input, when the rider is not in
                // "special" 3 and stunt_timer has run out; cheer_ is armed only before the Action
                // state is reached, so one stunt is paid once.
                if (
                    !Fire_Btn &&
                    Stunt_Btn &&
                    anim_biker.GetInteger("special") != 3
                )
                {
                    if (stunt_timer <= 0f)
                    {
                        if (special_action <= 4)
                            anim.SetInteger("special", special_action);
                        anim_biker.SetInteger("special", special_action);
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Action"))
                            cheer_ = true;
                    }
                }
                else if (!Fire_Btn || !(boost_amoutn > 0f))
                {
                    maincam.distance_set = 2.5f;
                    if (anim.GetInteger("special") != 0)
                        if (
                            !anim.GetCurrentAnimatorStateInfo(0).IsName(
                                "Base Layer.Blend Tree"
                            )
                        )
                        {
                            anim.SetInteger("special", 0);
                            anim.SetInteger("Hit", 0);
                        }
                    if (anim_biker.GetInteger("special") != 0)
                        if (
                            !anim_biker.GetCurrentAnimatorStateInfo(0).IsName(
                                "Base Layer.MotorbikeShoot"
                            )
                        )
                            if (
                                !anim_biker.GetCurrentAnimatorStateInfo(0).IsName(
                                    "Base Layer.Blend Tree"
                                )
                            )
                            {
                                anim_biker.SetInteger("special", 0);
                                anim_biker.SetInteger("Hit", 0);
                                anim.SetInteger("Hit", 0);
                            }
                    wheel_back.motorTorque = 0f;
                    speed_ = norm_speed;
                    anim.SetFloat("speed", 0f);
                    if (nos_[0].active)
                    {
                        nos_[0].active = false;
                        nos_[1].active = false;
                    }
                }
                // Mode 1 takes look direction and head tilt as input; mode 2 takes gamepad
                // messages.
                if (PlayerPrefs.GetInt("mode") == 1)
                {
                    HitAnimation();
                    HeadNod();
                }
                else if (PlayerPrefs.GetInt("mode") == 2)
                    GamePadControl();
                // Rider lean example: steering 0.3 gives z = 30 × 0.3 × 1.3 = 11.7 degrees and yaw
                // 180 + 15 × 0.3 × 1.3 = 185.85.
                if (start_)
                {
                    Vector3 localEulerAngles = gameObject.transform.localEulerAngles;
                    localEulerAngles.y = 0f;
                    gameObject.transform.localEulerAngles = localEulerAngles;
                    Vector3 localEulerAngles2 = biker_angle.transform.localEulerAngles;
                    localEulerAngles2.z = tilt_max * steering.x * 1.3f;
                    biker_angle.transform.localEulerAngles = localEulerAngles2;
                    Vector3 localEulerAngles3 = biker_angle.transform.localEulerAngles;
                    localEulerAngles3.y = 180f - look_max * -steering.x * 1.3f;
                    biker_angle.transform.localEulerAngles = localEulerAngles3;
                    Vector3 localEulerAngles4 = biker_angle.transform.localEulerAngles;
                    localEulerAngles4.x = 0f;
                    biker_angle.transform.localEulerAngles = localEulerAngles4;
                    anim.SetFloat("Turn", steering.x * 1.3f);
                    anim_biker.SetFloat("Turn", steering.x * 1.3f);
                    left_right = Mathf.Lerp(
                        left_right,
                        a.x * (speed_kmh / 2f),
                        Time.deltaTime * 1f
                    );
                    // Lateral motion here uses a.x directly: a.x 30 moves 30/5 = 6 units per
                    // second; the smoothed left_right above does not feed it.
                    float newX = gameObject.transform.position.x + Time.deltaTime * a.x / 5f;
                    Vector3 position = gameObject.transform.position;
                    position.x = newX;
                    gameObject.transform.position = position;
                    // Keeps the bike between x -7.5 and 12.
                    float clampedX = Mathf.Clamp(
                        gameObject.transform.position.x,
                        -7.5f,
                        12f
                    );
                    Vector3 position2 = gameObject.transform.position;
                    position2.x = clampedX;
                    gameObject.transform.position = position2;
                }
            }
            // After a crash, this switches to cam1 and holds the bike still with heavy brakes and
            // zeroed velocities every unpaused frame.
            if (game_over)
            {
                cam1.active = true;
                cam2.active = false;
                wheel_back.brakeTorque = 4000f;
                wheel_front.brakeTorque = 4000f;
                wheel_front.motorTorque = 0f;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            }
        }
    }

    public virtual void axis_GamePad(object x_axis)
    {
        // Throws InvalidCastException unless the argument is a boxed Vector2.
        _axis_gamepad = (Vector2)x_axis;
    }

    public virtual void HeadNod()
    {
        // Tilting forward past z -0.3 holds boost, unless a stunt is held; tilting back past 0.3
        // holds stunt. The clearing checks that follow release each flag once the tilt leaves its
        // range, overriding any touch value set earlier this frame.
        if (!(Input.acceleration.z >= -0.3f) && !Stunt_Btn)
            Fire_Btn = true;
        else if (!(Input.acceleration.z <= 0.3f))
            Stunt_Btn = true;
        if (!(Input.acceleration.z < -0.3f))
            Fire_Btn = false;
        if (!(Input.acceleration.z >= 0.3f))
            Stunt_Btn = false;
        // In the editor the T key fully decides Stunt_Btn.
        if (Application.isEditor)
            if (Input.GetKey(KeyCode.T))
                Stunt_Btn = true;
            else
                Stunt_Btn = false;
    }

    public virtual void HitAnimation()
    {
        // Looking right or left triggers a kick-style hit ("Hit" 2 or 1 with rider "special" 5)
        // unless that kick state is already playing. The return stops a left hit from replacing a
        // right hit in the same call.
        if (!Fire_Btn && !Stunt_Btn)
        {
            if (camRay.look_right)
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Kick2"))
                {
                    anim.SetInteger("Hit", 2);
                    anim_biker.SetInteger("Hit", 2);
                    anim_biker.SetInteger("special", 5);
                    return;
                }
            if (camRay.look_left)
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Kick1"))
                {
                    anim.SetInteger("Hit", 1);
                    anim_biker.SetInteger("Hit", 1);
                    anim_biker.SetInteger("special", 5);
                }
        }
    }

    public virtual void NonVRUpdate()
    {
        if (game_over && PlayerPrefs.GetInt("Sound", 0) == 0 && nitros_.isPlaying)
            nitros_.Stop();
        if (!(cash_time <= 0f))
            cash_time -= Time.deltaTime;
        if (game_control.pause_)
        {
            if (GetComponent<AudioSource>().isPlaying)
                GetComponent<AudioSource>().Pause();
        }
        else
        {
            StuntButoon();
            FireButoon();
            if (!GetComponent<AudioSource>().isPlaying && !game_over && !help_bool)
                GetComponent<AudioSource>().Play();
            // magnitude is the rigidbody speed in metres per second before the km/h conversion.
            float magnitude = gameObject.transform.GetComponent<Rigidbody>().velocity.magnitude;
            speed_cur = magnitude * 3.6f;
            // On devices, smoothed tilt doubled; in the editor, the raw Horizontal axis.
            if (!Application.isEditor)
            {
                aNew = LowPassFilterAccelerometer();
                a.x = aNew.x * 2f;
            }
            else
            {
                aNew.x = Input.GetAxis("Horizontal");
                a.x = aNew.x;
            }
            if (!anim.GetBool("crash"))
            {
                // Same boost entry as the VR path, but here boost drains 10 per second: a full 100
                // lasts 10 s and one 35 pickup lasts 3.5 s.
                if (Fire_Btn && start_ && !(boost_amoutn <= 0f))
                {
                    nitros_enabled = true;
                    boost_amoutn -= Time.deltaTime * 10f;
                    anim.SetInteger("special", 25);
                    anim_biker.SetInteger("special", 25);
                    speed_ = max_speed;
                    wheel_back.brakeTorque = 0f;
                    wheel_front.brakeTorque = 0f;
                    if (!nos_[0].active)
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Nitro"))
                        {
                            nos_[0].active = true;
                            nos_[1].active = true;
                            if (
                                GetComponent<AudioSource>().pitch != 1.6f
                                && PlayerPrefs.GetInt("Sound", 0) == 0
                            )
                                nitros_.Play();
                            GetComponent<AudioSource>().pitch = 1.6f;
                            maincam.distance_set = 4.7f;
                        }
                    }
                }
                else if (GetComponent<AudioSource>().pitch != 1f)
                {
                    nitros_enabled = false;
                    GetComponent<AudioSource>().pitch = 1f;
                    if (PlayerPrefs.GetInt("Sound", 0) == 0)
                        nitros_.Stop();
                }
                // Ramps new_speed toward the target by 20 km/h per second; going from 140 to 220
                // takes 4 s.
                if (!(new_speed >= speed_))
                    new_speed += Time.deltaTime * 20f;
                else
                    new_speed -= Time.deltaTime * 20f;
                // Below the target, the velocity is replaced with pure forward motion at
                // new_speed, for example 144 km/h becomes 40 m/s on z. Otherwise the current
                // direction is kept and its length set to new_speed.
                if (!(magnitude >= speed_) && start_)
                {
                    wheel_back.brakeTorque = 0f;
                    wheel_front.brakeTorque = 0f;
                    if (Fire_Btn && !(boost_amoutn <= 0f))
                        GetComponent<Rigidbody>().velocity = new Vector3(
                            0f,
                            0f,
                            new_speed / 3.6f
                        );
                    else
                        GetComponent<Rigidbody>().velocity = new Vector3(
                            0f,
                            0f,
                            new_speed / 3.6f
                        );
                }
                else if (start_)
                {
                    GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized
                        * new_speed
                        / 3.6f;
                    wheel_front.motorTorque = 0f;
                }
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.drivestart"))
                    start_ = true;
                // Pays the pending stunt once on reaching Action and advances the stunt number
                // 1–4.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Action") && cheer_)
                {
                    if (cheer_)
                        CashHandle(10);
                    cheer_ = false;
                    if (special_action < 4)
                        special_action++;
                    else
                        special_action = 1;
                }
                if (!(stunt_timer <= 0f))
                    stunt_timer -= Time.deltaTime;
                // Same stunt request rule as the VR path: no boost input, stunt held, rider not in
                // "special" 3, and timer expired.
                if (
                    !Fire_Btn &&
                    Stunt_Btn &&
                    anim_biker.GetInteger("special") != 3
                )
                {
                    if (stunt_timer <= 0f)
                    {
                        if (special_action <= 4)
                            anim.SetInteger("special", special_action);
                        anim_biker.SetInteger("special", special_action);
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Action"))
                            cheer_ = true;
                    }
                }
                else if (!Fire_Btn || !(boost_amoutn > 0f))
                {
                    maincam.distance_set = 3.3f;
                    if (anim.GetInteger("special") != 0)
                        if (
                            !anim.GetCurrentAnimatorStateInfo(0).IsName(
                                "Base Layer.Blend Tree"
                            )
                        )
                        {
                            anim.SetInteger("special", 0);
                            anim.SetInteger("Hit", 0);
                        }
                    if (anim_biker.GetInteger("special") != 0)
                        if (
                            !anim_biker.GetCurrentAnimatorStateInfo(0).IsName(
                                "Base Layer.MotorbikeShoot"
                            )
                        )
                            if (
                                !anim_biker.GetCurrentAnimatorStateInfo(0).IsName(
                                    "Base Layer.Blend Tree"
                                )
                            )
                            {
                                anim_biker.SetInteger("special", 0);
                                anim_biker.SetInteger("Hit", 0);
                                anim.SetInteger("Hit", 0);
                            }
                    speed_ = norm_speed;
                    anim.SetFloat("speed", 0f);
                    if (nos_[0].active)
                    {
                        nos_[0].active = false;
                        nos_[1].active = false;
                    }
                }
                // Lean uses aNew.x, the value before doubling; x 0.3 leans the rider 11.7 degrees.
                if (start_)
                {
                    Vector3 localEulerAngles = gameObject.transform.localEulerAngles;
                    localEulerAngles.y = 0f;
                    gameObject.transform.localEulerAngles = localEulerAngles;
                    Vector3 localEulerAngles2 = biker_angle.transform.localEulerAngles;
                    localEulerAngles2.z = tilt_max * aNew.x * 1.3f;
                    biker_angle.transform.localEulerAngles = localEulerAngles2;
                    Vector3 localEulerAngles3 = biker_angle.transform.localEulerAngles;
                    localEulerAngles3.y = 180f - look_max * -aNew.x * 1.3f;
                    biker_angle.transform.localEulerAngles = localEulerAngles3;
                    Vector3 localEulerAngles4 = biker_angle.transform.localEulerAngles;
                    localEulerAngles4.x = 0f;
                    biker_angle.transform.localEulerAngles = localEulerAngles4;
                }
                if (start_)
                {
                    anim.SetFloat("Turn", aNew.x * 1.3f);
                    anim_biker.SetFloat("Turn", aNew.x * 1.3f);
                    // left_right eases toward a.x × magnitude / 2 at deltaTime per frame, so
                    // sideways speed builds up gradually; a.x 0.6 at 40 m/s aims for 12 units per
                    // second.
                    left_right = Mathf.Lerp(
                        left_right,
                        a.x * (magnitude / 2f),
                        Time.deltaTime * 1f
                    );
                    float newX = gameObject.transform.position.x + Time.deltaTime * left_right;
                    Vector3 position = gameObject.transform.position;
                    position.x = newX;
                    gameObject.transform.position = position;
                    float clampedX = Mathf.Clamp(
                        gameObject.transform.position.x,
                        -7.5f,
                        12f
                    );
                    Vector3 position2 = gameObject.transform.position;
                    position2.x = clampedX;
                    gameObject.transform.position = position2;
                }

            }
            // Holds the bike still after a crash; unlike the VR path, no camera switch is made.
            if (game_over)
            {
                wheel_back.brakeTorque = 4000f;
                wheel_front.brakeTorque = 4000f;
                wheel_front.motorTorque = 0f;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            }
        }
    }

    public virtual void OnGUI()
    {
        // Only mode 0 gets the touch GUI; every other mode value goes to VROnGUI, whereas Update
        // sends only modes 1 and 2 to the VR update.
        if (PlayerPrefs.GetInt("mode") == 0)
            NonVrOnGUI();
        else
            VROnGUI();
    }

    public virtual void VROnGUI()
    {
        // Stops the nitro sound on every GUI event after a crash.
        if (game_over)
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
                nitros_.Stop();
    }

    public virtual void shoot_pad(object flag)
    {
        // Each pad method unboxes a bool argument into the matching input field read by
        // GamePadControl or the update paths.
        shoot_ = RuntimeServices.UnboxBoolean(flag);
    }

    public virtual void kick_pad(object flag)
    {
        kick = RuntimeServices.UnboxBoolean(flag);
    }

    public virtual void punch_pad(object flag)
    {
        punch = RuntimeServices.UnboxBoolean(flag);
    }

    public virtual void Fire_pad(object flag)
    {
        Fire_Btn = RuntimeServices.UnboxBoolean(flag);
    }

    public virtual void stunt_pad(object flag)
    {
        Stunt_Btn = RuntimeServices.UnboxBoolean(flag);
    }

    /// <summary>
    /// Applies gamepad actions only while play is running. Shooting needs ammo and no held stunt,
    /// and blocks stunts for 2 s. If punch and kick are both set, kick's values are written last
    /// and win.
    /// </summary>
    public virtual void GamePadControl()
    {
        if (!game_control.pause_ && !game_control.gameOver)
        {
            if (biker_.ammo_count > 0 && shoot_ && !Stunt_Btn)
            {
                anim.SetInteger("special", 0);
                anim_biker.SetInteger("Hit", 3);
                anim_biker.SetInteger("special", 5);
                stunt_timer = 2f;
            }
            if (punch)
            {
                anim.SetInteger("Hit", 1);
                anim_biker.SetInteger("Hit", 1);
                anim_biker.SetInteger("special", 5);
            }
            if (kick)
            {
                anim.SetInteger("Hit", 2);
                anim_biker.SetInteger("Hit", 2);
                anim_biker.SetInteger("special", 5);
            }
        }
    }

    public virtual void NonVrOnGUI()
    {
        if (game_over)
        {
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
                nitros_.Stop();
        }
        else if (!game_control.pause_ && !game_control.gameOver)
        {
            // Boost percentage rounded to a whole number, such as "35%".
            string text = RuntimeServices.op_Addition(
                boost_amoutn.ToString("F0"),
                "%"
            );
            // Both zone buttons are only drawn; their input comes from FireButoon and StuntButoon.
            // They are drawn before AutoResize because their rects are already in screen pixels.
            GUI.Button(touchZone, text, boost_btn);
            GUI.Button(StunttouchZone, string.Empty, stunt_btn);
            // From here on, GUI rects are in 1280 x 800 reference units that are scaled to the
            // real screen.
            AutoResize((int)Swidth, (int)Sheight);
            // Offsets of 138 put the shoot button in the bottom-right corner at (1142, 662); punch
            // sits left of it at (984, 612) and kick above it at (1122, 504).
            var screenWidth = Swidth - 138;
            var screenHeight = Sheight - 138;
            // RepeatButton returns true on each GUI event while it is held, so these animator
            // writes repeat while the button is held.
            if (
                biker_.ammo_count > 0
                && GUI.RepeatButton(
                    new Rect(screenWidth, screenHeight, 138f, 136f),
                    string.Empty,
                    shoot_btn
                )
                && !Stunt_Btn
            )
            {
                anim.SetInteger("special", 0);
                anim_biker.SetInteger("Hit", 3);
                anim_biker.SetInteger("special", 5);
                stunt_timer = 5f;
            }
            // Shows ammo as "n/12"; 12 matches the refill value in OnTriggerEnter.
            GUI.Label(
                new Rect(Swidth / 2 - 184, Sheight - 100, 368f, 68f),
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(biker_.ammo_count, "/"),
                    12
                ),
                ammo_style
            );
            if (
                GUI.RepeatButton(
                    new Rect(screenWidth - 138 - 20, screenHeight - 50, 138f, 136f),
                    string.Empty,
                    punch_btn
                )
            )
            {
                anim.SetInteger("Hit", 1);
                anim_biker.SetInteger("Hit", 1);
                anim_biker.SetInteger("special", 5);
            }
            if (
                GUI.RepeatButton(
                    new Rect(screenWidth - 20, screenHeight - 138 - 20, 138f, 136f),
                    string.Empty,
                    kick_btn
                )
            )
            {
                anim.SetInteger("Hit", 2);
                anim_biker.SetInteger("Hit", 2);
                anim_biker.SetInteger("special", 5);
            }
            // Blinks with help_bool until the Help preference is set by the first 100 award.
            if (help_bool && PlayerPrefs.GetInt("Help", 0) == 0)
            {
                GUI.DrawTexture(
                    new Rect(Swidth - help_.width, 80f, help_.width, help_.height),
                    help_
                );
                GUI.DrawTexture(
                    new Rect(50f, Sheight - help_1.height, help_1.width, help_1.height),
                    help_1
                );
            }
            float distance_km = gameObject.transform.position.z / 200f;
            string text2 = RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(
                        speed_cur.ToString("F0"),
                        " km/h \n  "
                    ),
                    distance_km.ToString("F0")
                ),
                " km"
            );
            GUI.Label(
                new Rect(Swidth / 2 + 40, Sheight - 240, 205f, 42f),
                text2,
                meeter_
            );
            // Saves the high score from the GUI path, so it is written whenever OnGUI runs and the
            // distance exceeds it.
            if (distance_km > PlayerPrefs.GetFloat("HighScore", 0f))
                PlayerPrefs.SetFloat("HighScore", distance_km);
        }
    }

    /// <summary>
    /// Scales the GUI matrix by actual screen size over reference size; a 1920 x 1200 screen
    /// against 1280 x 800 gives 1.5 on both axes.
    /// </summary>
    public static void AutoResize(int screenWidth, int screenHeight)
    {
        Vector2 resizeRatio;
        resizeRatio.x = Screen.width / UnityBuiltins.parseFloat(screenWidth);
        resizeRatio.y = Screen.height / UnityBuiltins.parseFloat(screenHeight);
        GUI.matrix = Matrix4x4.TRS(
            Vector3.zero,
            Quaternion.identity,
            new Vector3(resizeRatio.x, resizeRatio.y, 1f)
        );
    }

    public virtual void OnTriggerEnter(Collider obj)
    {
        // Ammo pickups refill to 12 regardless of current count.
        if (obj.gameObject.tag.Equals("Ammo"))
        {
            biker_.ammo_count = 12;
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
                ammo_collect.Play();
        }
        // Boost pickups add 35, capped at 100: 80 becomes 115 and is clamped to 100. At 100 the
        // pickup adds nothing.
        if (obj.gameObject.tag.Equals("Boost"))
            if (!(boost_amoutn >= 100f))
            {
                boost_amoutn += 35f;
                if (!(boost_amoutn <= 100f))
                    boost_amoutn = 100f;
            }
    }

    /// <summary>
    /// Only 100, 10 and 15 are recognised; any other amount does nothing. Each award starts a 2 s
    /// cooldown, adds to the PlayerPrefs "Cash" total and plays its own popup.
    /// </summary>
    public virtual void CashHandle(int cash)
    {
        if (cash == 100)
        {
            cash_time = 2f;
            int total = PlayerPrefs.GetInt("Cash", 0);
            total += 100;
            showcash_anim.SendMessage("PlayAnimation", 0);
            // The first 100 award turns off help for good: it saves the preference, stops the
            // blinking and hides the overlay.
            if (PlayerPrefs.GetInt("Help", 0) == 0)
            {
                PlayerPrefs.SetInt("Help", 1);
                CancelInvoke("showhelp");
                help_bool = false;
            }
            PlayerPrefs.SetInt("Cash", total);
        }
        if (cash == 10)
        {
            cash_time = 2f;
            int total = PlayerPrefs.GetInt("Cash", 0);
            total += 10;
            showcash_anim10.SendMessage("PlayAnimation", 0);
            PlayerPrefs.SetInt("Cash", total);
        }
        if (cash == 15)
        {
            cash_time = 2f;
            int total = PlayerPrefs.GetInt("Cash", 0);
            total += 15;
            showcash_anim15.SendMessage("PlayAnimation", 0);
            PlayerPrefs.SetInt("Cash", total);
        }
    }

    public virtual void OnTriggerStay(Collider ob)
    {
        // No awards or hits once crashed.
        if (game_over)
            return;
        // For non-car enemies, a hit counts only on the side where HitBiker_control reports a hit,
        // and the flag is cleared so one hit pays once. An enemy exactly level on x matches
        // neither side.
        if (
            ob.gameObject.tag.Equals("Enemy")
            || ob.gameObject.tag.Equals("EnemyBike")
        )
            if (!ob.gameObject.name.Contains("Car"))
                if (
                    !(ob.gameObject.transform.position.x >= gameObject.transform.position.x)
                    && HitBiker_control.hit_left
                )
                {
                    HitBiker_control.hit_left = false;
                    ob.gameObject.SendMessage("GetHit");
                    CashHandle(100);
                }
                else if (
                    !(ob.gameObject.transform.position.x <= gameObject.transform.position.x)
                    && HitBiker_control.hit_right
                )
                {
                    HitBiker_control.hit_right = false;
                    ob.gameObject.SendMessage("GetHit");
                    CashHandle(100);
                }
        // Overlapping any object whose name contains "Car" pays 100 in a Stunt-tagged state or 15
        // otherwise. The 2 s cooldown limits a long overlap to one award about every two seconds.
        if (
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Stunt")
            && !(cash_time > 0f)
            && ob.gameObject.name.Contains("Car")
        )
            CashHandle(100);
        if (
            !anim.GetCurrentAnimatorStateInfo(0).IsTag("Stunt")
            && !(cash_time > 0f)
            && ob.gameObject.name.Contains("Car")
        )
            CashHandle(15);
    }

    /// <summary>
    /// Crash sequence, guarded by game_over so it runs once. The ragdoll takes the bike's velocity
    /// before the bike's own velocity is zeroed, so this order must be kept. Both bodies then get a
    /// forward force of 80 × speed_cur; at 100 km/h that is 8000 on z.
    /// </summary>
    public virtual void GetHit()
    {
        if (!game_over)
        {
            if (PlayerPrefs.GetInt("Sound", 0) == 0 && !game_over)
            {
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().volume = 1f;
                GetComponent<AudioSource>().clip = crash_clip;
                GetComponent<AudioSource>().Play();
            }
            game_over = true;
            cur_body_hide.active = false;
            rg_doll.active = true;
            // Detached so later bike movement no longer carries the ragdoll.
            rg_doll.transform.parent = null;
            maincam.target = rg_doll_rigid.transform;
            maincam.x_angle = 0;
            rg_doll_rigid.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity;
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            rg_doll_rigid.GetComponent<Rigidbody>().AddForce(
                new Vector3(0f, 0f, 80f) * speed_cur
            );
            gameObject.GetComponent<Rigidbody>().AddForce(
                new Vector3(0f, 0f, 80f) * speed_cur
            );
            // Slow motion; SetGameOver puts the time scale back.
            Time.timeScale = 0.4f;
            StartCoroutine_Auto(SetGameOver());
            anim.SetBool("crash", true);
            // DontRequireReceiver means nothing is reported if no component here handles "Score".
            gameObject.SendMessage("Score", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Same crash sequence as GetHit for side hurdles and enemies, except the ragdoll stays
    /// parented, the camera angle is kept and no Score message is sent.
    /// </summary>
    public virtual void OnCollisionEnter(Collision ob)
    {
        if (
            ob.gameObject.tag.Equals("SideHurdle")
            || ob.gameObject.tag.Equals("Enemy")
            || ob.gameObject.tag.Equals("EnemyBike")
        )
            if (!game_over)
            {
                if (PlayerPrefs.GetInt("Sound", 0) == 0 && !game_over)
                {
                    GetComponent<AudioSource>().loop = false;
                    GetComponent<AudioSource>().volume = 1f;
                    GetComponent<AudioSource>().clip = crash_clip;
                    GetComponent<AudioSource>().Play();
                }
                game_over = true;
                cur_body_hide.active = false;
                rg_doll.active = true;
                maincam.target = rg_doll_rigid.transform;
                rg_doll_rigid.GetComponent<Rigidbody>().velocity = gameObject.GetComponent<Rigidbody>().velocity;
                gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                rg_doll_rigid.GetComponent<Rigidbody>().AddForce(
                    new Vector3(0f, 0f, 80f) * speed_cur
                );
                gameObject.GetComponent<Rigidbody>().AddForce(
                    new Vector3(0f, 0f, 80f) * speed_cur
                );
                Time.timeScale = 0.4f;
                StartCoroutine_Auto(SetGameOver());
                anim.SetBool("crash", true);
            }
    }

    /// <summary>
    /// Waits in scaled time. At timeScale 0.4, the first 0.1 s takes 0.25 s of real time and the
    /// following 4 s take 10 s, then normal speed returns and the global game over is set. The "oh
    /// no" sound is skipped if game over was already set.
    /// </summary>
    public virtual System.Collections.IEnumerator SetGameOver()
    {
        yield return new WaitForSeconds(0.1f);
        if (PlayerPrefs.GetInt("Sound", 0) == 0 && !game_control.gameOver)
            ohNo.Play();
        yield return new WaitForSeconds(2f);
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1f;
        game_control.gameOver = true;
    }

    /// <summary>
    /// Touching a Hurdle ends the game at once: no ragdoll, no slow motion, and the global flag is
    /// set directly.
    /// </summary>
    public virtual void OnCollisionStay(Collision ob)
    {
        if (ob.gameObject.tag.Equals("Hurdle"))
            if (!game_over)
            {
                game_over = true;
                game_control.gameOver = true;
                anim.SetBool("crash", true);
            }
    }

    /// <summary>
    /// Boost touch tracking. A new finger in the zone claims the button, and Fire_Btn_down is true
    /// only in that claiming frame. After that, the claimed finger holds Fire_Btn true in any
    /// phase, even outside the zone, until it ends or is cancelled. A second finger entering the
    /// zone takes over the tracking.
    /// </summary>
    public virtual void FireButoon()
    {
        int touchCount = Input.touchCount;

        for (int i = 0; i < touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            bool flag = false;
            Vector2 position = touch.position;
            // Touch y counts from the bottom, GUI rects from the top, so y is flipped before the
            // Contains test.
            position.y = Screen.height - position.y;
            if (touchZone.Contains(position))
                flag = true;
            if (flag && (lastFingerId == -1 || lastFingerId != touch.fingerId))
            {
                lastFingerId = touch.fingerId;
                if (tapTimeWindow > 0f)
                {
                    tapCount++;
                }
                else
                {
                    tapCount = 1;
                    tapTimeWindow = tapTimeDelta;
                }
                if (touch.phase == TouchPhase.Began)
                    Fire_Btn_down = true;
            }
            else
            {
                // Any touch that does not claim the zone in this pass clears Fire_Btn_down,
                // including the held finger in later frames.
                Fire_Btn_down = false;
            }

            if (lastFingerId == touch.fingerId)
                switch (touch.phase)
                {
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        Fire_Btn = false;
                        Fire_Btn_down = false;
                        lastFingerId = -1;
                        break;
                    default:
                        Fire_Btn = true;
                        break;
                }
        }
    }

    /// <summary>
    /// Builds both touch zones from the screen size before any Update. Both width and height scale
    /// by ratio.x; on 1920 x 1080 (ratio.x 1.5) the boost zone is 529.5 x 204 at y 866, and the
    /// stunt zone is 207 x 204 at y 652.
    /// </summary>
    public virtual void Awake()
    {
        Swidth = 1280f;
        Sheight = 800f;
        ratio.x = Screen.width / Swidth;
        ratio.y = Screen.height / Sheight;
        touchZone = new Rect(
            10f,
            Screen.height - 136f * ratio.x - 10f,
            353f * ratio.x,
            136f * ratio.x
        );
        StunttouchZone = new Rect(
            10f,
            Screen.height - 136f * ratio.x - 136f * ratio.x - 20f,
            138f * ratio.x,
            136f * ratio.x
        );
    }

    /// <summary>
    /// Same tracking scheme as FireButoon, applied to StunttouchZone and the Stunt fields.
    /// </summary>
    public virtual void StuntButoon()
    {
        int touchCount = Input.touchCount;

        for (int i = 0; i < touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            bool flag = false;
            Vector2 position = touch.position;
            position.y = Screen.height - position.y;
            if (StunttouchZone.Contains(position))
                flag = true;
            if (
                flag
                && (StuntlastFingerId == -1
                || StuntlastFingerId != touch.fingerId)
            )
            {
                StuntlastFingerId = touch.fingerId;
                switch (StunttapTimeWindow > 0f)
                {
                    case true:
                        StunttapCount++;
                        break;
                    default:
                        StunttapCount = 1;
                        StunttapTimeWindow = StunttapTimeDelta;
                        break;
                }
                if (touch.phase == TouchPhase.Began)
                    Stunt_Btn_down = true;
            }
            else
                Stunt_Btn_down = false;
            if (StuntlastFingerId == touch.fingerId)
                switch (touch.phase)
                {
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        Stunt_Btn = false;
                        Stunt_Btn_down = false;
                        StuntlastFingerId = -1;
                        break;
                    default:
                        Stunt_Btn = true;
                        break;
                }
        }
    }

}
