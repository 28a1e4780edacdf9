/*
 * Draws the main menu with immediate-mode GUI in a fixed 1280×800 layout space scaled to the
 * screen, and sends menu actions to other objects by SendMessage. Update finds the music, ad and
 * purchase objects by name until they exist, fills the loading bar and toggles the quit popup on
 * Escape. OnGUI shows, in priority order, nothing while the policy canvas is open, the loading bar
 * after Play, the quit popup, or else the menu buttons. The PlayerPrefs keys Sound, SendAnalytics,
 * removeAds and adshow hold shared settings, and Sound 0 means sound on.
 */
using UnityEngine;

[System.Serializable]
public class MainUi : MonoBehaviour
{
    public Texture black_bg; public bool policy_bool;
    public GameObject canvas_; public Texture splash;  public bool splash_;  public Texture Title;
    public Texture quit_;      public Texture quit_title;    public GUIStyle yes_; public GUIStyle no_;  public Texture Bg_;
    public GUIStyle music_;    public GUIStyle music_off;  public GUIStyle Sound_;  public GUIStyle Sound_off; public GUIStyle play_; 
    public GUIStyle More_;     public GUIStyle high_score; public GUIStyle leader_board; public AudioClip sound_clip; public GameObject objsound_;
    /// <summary>
    /// Layout resolution: AutoResize scales this space to the real screen, so every Rect in this
    /// class is in these units.
    /// </summary>
    public int Swidth = 1280; public int Sheight = 800;
    public GUIStyle policy_; 
    public Texture p1_progressBarEmpty;
    public Texture p1_progressBarFull;
    public GUIStyle empty; 
    /// <summary>
    /// Loading bar fill fraction. While splash_ is set it grows by 0.2 per second, so it reaches 1
    /// after about five seconds.
    /// </summary>
    public float power_;
    public GameObject ads;
    public GameObject AdButton;
    /// <summary>
    /// Closes the policy screen, with the same effect as Escape while the policy canvas is open.
    /// </summary>
    public virtual void PolicyHide()
    {
        policy_bool = false;
        canvas_.SetActive(false);
    }
    public virtual void Start()
    {
        // Resets adshow to 0 on each menu start. loadNext only loads the next scene if adshow is
        // still 0 after its waits.
        PlayerPrefs.SetInt("adshow", 0);
        Debug.Log("adshow " + PlayerPrefs.GetInt("adshow", 0));
    }
    public virtual void Update()
    {
        // Lookups by name repeat every frame while the reference is empty, so an object that
        // appears later is still picked up.
        if (in_app_purchases == null) in_app_purchases = GameObject.Find("PurchaseHandler");
        if (PlayerPrefs.GetInt("removeAds", 0) == 1) AdButton.SetActive(false);

        // The music object is looked up once. Playback starts here only if Sound is 0 and the
        // music is not already playing.
        if (!objsound_)
        {
            objsound_ = GameObject.Find("bgMusic");
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
            {
                if (!objsound_.GetComponent<AudioSource>().isPlaying)
                {
                    Debug.Log("Music");
                    objsound_.GetComponent<AudioSource>().Play();
                }
            }
        }
        // When the ads object is first found, the banner is shown and the native ad hidden. The
        // screen is logged only when SendAnalytics is 0.
        if (!ads)
        {
            ads = GameObject.Find("Ads");
            if (ads)
            {
                ads.SendMessage("ShowBanner");
                ads.SendMessage("HideNativeAd");
                if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
                    ads.SendMessage("LogScreen", Application.loadedLevelName);
            }
        }
        if (splash_)
        {
            // Growth stops only once power_ is above 1, so a final step from 0.99 can end just
            // past 1.
            if (power_ <= 1) { power_ += Time.deltaTime * 0.2f; }
        }

        // Escape first closes the policy canvas. Otherwise it toggles the quit popup, showing the
        // native ad in place of the banner while the popup is up.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (policy_bool)
            {
                policy_bool = false;
                canvas_.SetActive(false);
            }
            else
            {
                if (quit_bool == false)
                {
                    quit_bool = true;
                    ads.SendMessage("ShowNativeAd");
                    ads.SendMessage("HideAdmobbanner");
                }
                else
                {
                    quit_bool = false;
                    ads.SendMessage("HideNativeAd");
                    ads.SendMessage("ShowBanner");
                }

            }
        }
    }
    public GameObject in_app_purchases;

    public bool quit_bool;
    /// <summary>
    /// Drawn from OnGUI only while quit_bool is set. Yes quits the application; No restores the
    /// banner and returns to the menu. Positions are offsets from the right edge and vertical
    /// centre of the 1280×800 space; for example, the panel's left edge is 1280 - 641 = 639.
    /// </summary>
    public virtual void Quit_PopUp()
    {
        GUI.DrawTexture(new Rect(0, 0, 1280, 800), black_bg);

        GUI.DrawTexture(new Rect((Swidth) - 631 - 10, (Sheight / 2) - 315, 631, 631), quit_);
        GUI.DrawTexture(new Rect((Swidth) - 315 - 224, (Sheight / 2) - 200, 449, 76), quit_title);

        if (GUI.Button(new Rect((Swidth) - 315 - 159 - 30, (Sheight / 2) + 80, 159, 127), string.Empty, yes_))
        {
            Application.Quit();
        }
        if (GUI.Button(new Rect((Swidth) - 315 + 30, (Sheight / 2) + 80, 159, 127), string.Empty, no_))
        {
            ads.SendMessage("HideNativeAd");
            ads.SendMessage("ShowBanner");
            quit_bool = false;
        }
    }
    /// <summary>
    /// Draws the loading bar centred horizontally, 150 units below the middle. The empty texture is
    /// drawn first, then the full texture inside groups whose width is the full width times power_,
    /// so at power_ 0.5 only the left half of the full bar shows.
    /// </summary>
    public virtual void PowerBar()
    {
        GUI.BeginGroup(new Rect(Swidth * 0.5f - p1_progressBarEmpty.width / 2, (Sheight / 2) + 150, p1_progressBarEmpty.width, p1_progressBarEmpty.height));
        GUI.Box(new Rect(0, 0, p1_progressBarEmpty.width, p1_progressBarEmpty.height), p1_progressBarEmpty, empty);

        GUI.BeginGroup(new Rect(Swidth / 2 - p1_progressBarEmpty.width / 2, (Sheight / 2) + 150, p1_progressBarFull.width * power_, p1_progressBarFull.height));
        GUI.Box(new Rect(0, 0, p1_progressBarFull.width, p1_progressBarFull.height), p1_progressBarFull, empty);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(0, 0, p1_progressBarFull.width * power_, p1_progressBarFull.height));
        GUI.Box(new Rect(0, 0, p1_progressBarFull.width, p1_progressBarFull.height), p1_progressBarFull, empty);
        GUI.EndGroup();
        GUI.EndGroup();
    }
    public virtual void OnGUI()
    {
        // Must run first so every following GUI call is drawn in the scaled 1280×800 space.
        AutoResize(Swidth, Sheight);

        // While the policy canvas is open nothing else is drawn, so no menu button can be pressed.
        if (policy_bool) { return; }

        if (splash_) { PowerBar(); }

        else if (quit_bool)
        {

            Quit_PopUp();
        }
        else
        {
            if (GUI.Button(new Rect((Swidth) - 80 - 10, 20, 80, 80), string.Empty, policy_))
            {
                policy_bool = true;
                canvas_.SetActive(true);
                ads.SendMessage("HideNativeAd");
                if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
                    ads.SendMessage("LogEvent", "Policy Button");
            }

            // The high score is stored as a float and shown with no decimals; for example, 1234.7
            // shows as 1235.
            GUI.Label(new Rect(20, Sheight - 94 - 20, 220, 94), "" + PlayerPrefs.GetFloat("HighScore", 0).ToString("F0"), high_score);

            // With Sound at 0, the button uses the Sound_ style and turns sound off. With Sound at
            // 1, it uses Sound_off, plays the click and restarts the music.
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
            {
                if (GUI.Button(new Rect(Swidth - 94 - 10, Sheight - 96 - 10, 94, 96), string.Empty, Sound_))
                {
                    PlayerPrefs.SetInt("Sound", 1);
                    objsound_.GetComponent<AudioSource>().Stop();
                    if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
                        ads.SendMessage("LogEvent", "Sound_On");
                }
            }
            else
            {
                if (GUI.Button(new Rect(Swidth - 94 - 10, Sheight - 96 - 10, 94, 96), string.Empty, Sound_off))
                {
                    GetComponent<AudioSource>().clip = sound_clip;
                    GetComponent<AudioSource>().Play();
                    objsound_.GetComponent<AudioSource>().Play();
                    PlayerPrefs.SetInt("Sound", 0);
                    if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
                        ads.SendMessage("LogEvent", "Sound_Off");
                }
            }
            // Play sounds the click if sound is on and starts loadNext, which switches OnGUI to
            // the loading bar.
            if (GUI.Button(new Rect(Swidth / 2 - 144, Sheight / 2 + 155, 288, 85), string.Empty, play_))
            {
                if (PlayerPrefs.GetInt("Sound", 0) == 0)
                {
                    GetComponent<AudioSource>().clip = sound_clip;
                    GetComponent<AudioSource>().Play();
                }
                if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
                    ads.SendMessage("LogEvent", "Bike Selection Button");
                StartCoroutine(loadNext());

            }
        }
    }
    /// <summary>
    /// Hides the ad button and shows the loading bar. After 2 seconds it sends
    /// AdmobInterstital_Loading to the ads object, and after 3 more it loads scene 1 only if adshow
    /// is still 0. The 5 second total matches the bar's fill time.
    /// </summary>
    public virtual System.Collections.IEnumerator loadNext()
    {
        AdButton.SetActive(false);
        splash_ = true;
        yield return new WaitForSeconds(2);
        ads.SendMessage("AdmobInterstital_Loading");
       
        yield return new WaitForSeconds(3);
        if (PlayerPrefs.GetInt("adshow", 0) == 0)
            Application.LoadLevelAsync(1);
    }
    /// <summary>
    /// Scales each axis separately from the layout size to the screen; for example, a 1920×1080
    /// screen gives 1.5 by 1.35, so the aspect ratio is stretched rather than kept.
    /// </summary>
    public static void AutoResize(int screenWidth, int screenHeight)
    {
        Vector2 resizeRatio = new Vector2((float)Screen.width / screenWidth, (float)Screen.height / screenHeight);
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1.0f));
    }
    /// <summary>
    /// Forwards the item to the purchase object as a Purchase message, and does nothing if that
    /// object has not been found yet.
    /// </summary>
    public virtual void OnClickRemoveAds(string item)
    {
        if (in_app_purchases != null)
        in_app_purchases.SendMessage("Purchase", item);
    }


}
