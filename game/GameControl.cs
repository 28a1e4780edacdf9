/*
 * Runs the in-game HUD and flow for the riding scene: Start enables the bike chosen by the
 * Bike_Num preference and points the follow camera at it, Update finds the Ads object and toggles
 * pause on Escape, and OnGUI draws the cash label, pause menu and game-over screens. Pausing works
 * by setting Time.timeScale to 0, so each path here that leaves the pause menu sets it back to 1.
 * GameOver sets the flag that ends the run; OnGUI then picks the countdown or the popup screen
 * from the mode preference. Ad and analytics calls all go through SendMessage on ads_.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using System.Collections;

[Serializable]
public class GameControl  : MonoBehaviour
{
	public bool gameOver;
	public GameObject[] bikes_;
	public SmoothFollow cam_;
	public bool pause_;
	public int Swidth = 1280;
	public int Sheight = 800;
	public Texture black_bg;
	public Texture pause_bg;
	public Texture pause_title;
	public Texture gameover_bg;
	public GUIStyle pause_btn;
	public GUIStyle cash_;
	public GUIStyle menu_btn;
	public GUIStyle retry_btn;
	public GUIStyle resume_btn;
	public Texture lb_tex;
	public GUIStyle yes_btn;
	public GUIStyle no_btn;
	public GameObject objsound_;
	public GUIStyle textStyle;
	public GUIStyle text_Style;
	public bool play_signin;
	public Texture vr_gameOver;
	public Texture[] vr_timer;
	public int ind_timer;
	public GameObject ads_;
	public string en_ = "null";
	public bool runOnce;
	public bool ads_bss;
	public virtual void Start()
	{
		// Bike_Num indexes bikes_ directly, so it must be a valid index into that array; the
		// camera target and the game-over distance repeat the same lookup.
		bikes_[UnityEngine.PlayerPrefs.GetInt("Bike_Num", 0)].active = true;
		if (UnityEngine.PlayerPrefs.GetInt("Sound", 0) == 0)
		{
		}
		cam_.target = bikes_[UnityEngine.PlayerPrefs.GetInt("Bike_Num", 0)].transform;
	}
	
	public virtual void Update()
	{
		// ads_ is searched by name every frame until it is found; the screen name is logged once,
		// on the frame it is first found, when the SendAnalytics preference is 0.
		if (!ads_)
		{
			ads_ = GameObject.Find("Ads");
			if (ads_ && UnityEngine.PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads_.SendMessage("LogScreen", Application.loadedLevelName);
			}
		}
		// Escape pauses only while the game is neither paused nor over, and resumes only when
		// paused; on the game-over screen it does nothing.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!pause_ && !gameOver)
			{
				pause_ = true;
				Time.timeScale = 0;
				ads_.SendMessage("ShowNativeAd");
				ads_.SendMessage("InterstitialAD");
			}
			else if (pause_)
			{
				pause_ = false;
				Time.timeScale = 1;
				ads_.SendMessage("HideNativeAd");
			}
		}
	}
	
	public virtual void GameOver()
	{
		Debug.Log("gameover");
		gameOver = true;
	}
	
	public virtual void OnGUI()
	{
		// Every rectangle below is laid out in the Swidth by Sheight virtual space, which
		// AutoResize scales to the real screen.
		AutoResize(Swidth, Sheight);
		if (UnityEngine.PlayerPrefs.GetInt("mode") == 0 && !pause_ && !gameOver)
		{
			GUI.Label(new Rect(Swidth - 268, 10, 268, 90), string.Empty + UnityEngine.PlayerPrefs.GetInt("Cash", 0), cash_);
			if (GUI.Button(new Rect(Swidth - 72 - 10, 110, 72, 70), string.Empty, pause_btn))
			{
				pause_ = true;
				Time.timeScale = 0;
				ads_.SendMessage("ShowNativeAd");
				ads_.SendMessage("InterstitialAD");
			}
		}
		if (pause_)
		{
			PausePopUp();
		}
		if (gameOver)
		{
			if (UnityEngine.PlayerPrefs.GetInt("mode") == 1 || UnityEngine.PlayerPrefs.GetInt("mode") == 2)
			{
				GameOver_VR();
			}
			else
			{
				// OnGUI runs several times per frame, so ads_bss keeps the interstitial to one
				// request per game over.
				if (!ads_bss)
				{
					ads_bss = true;
					ads_.SendMessage("InterstitialAD");
				}
				GameOver_popup();
			}
		}
	}
	
	public virtual void GameOver_VR()
	{
		// runOnce stops OnGUI from starting a new countdown coroutine on each call.
		if (!runOnce)
		{
			runOnce = true;
			StartCoroutine(GameOverTimer_VR());
		}
		GUI.DrawTexture(new Rect(0, 0, Swidth, Sheight), vr_gameOver);
		// Each 83-wide digit is centred on a quarter point of the width: with Swidth 1280 they
		// start at x 279 and 919.
		GUI.DrawTexture(new Rect(Swidth / 4 - 41, Sheight / 2, 83, 128), vr_timer[ind_timer]);
		GUI.DrawTexture(new Rect(Swidth * 0.75f - 41, Sheight / 2, 83, 128), vr_timer[ind_timer]);
	}
	
	/// <summary>
	/// Shows vr_timer entries 2, 1 and 0 for 1.5 seconds each, then reloads the current level after
	/// 4.5 seconds in total; vr_timer needs at least three textures.
	/// </summary>
	public virtual IEnumerator GameOverTimer_VR()
	{
		Debug.Log("GAmeOverr");
		ind_timer = 2;
		yield return new WaitForSeconds(1.5f);
		ind_timer = 1;
		yield return new WaitForSeconds(1.5f);
		ind_timer = 0;
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public virtual void LeaderBoard_PopUp()
	{
		GUI.DrawTexture(new Rect(Swidth / 2 - lb_tex.width / 2, Sheight / 2 - lb_tex.height / 2, lb_tex.width, lb_tex.height), lb_tex);
		GUI.Label(new Rect(Swidth / 2 - 125, Sheight / 2, 300, 100), string.Empty + UnityEngine.PlayerPrefs.GetFloat("HighScore", 0).ToString("F0") + " km", text_Style);
		// Both buttons only clear play_signin.
		if (GUI.Button(new Rect(Swidth / 2 - 159 - 40, Sheight / 2 + 80, 159, 127), string.Empty, yes_btn))
		{
			play_signin = false;
		}
		if (GUI.Button(new Rect(Swidth / 2 + 40, Sheight / 2 + 80, 159, 127), string.Empty, no_btn))
		{
			play_signin = false;
		}
	}
	
	/// <summary>
	/// WaitForSeconds runs on scaled time, so Time.timeScale has to be above 0 when this starts or
	/// the 0.3-second wait never ends; the pause menu resets it to 1 first.
	/// </summary>
	public virtual IEnumerator loadLevel(int level)
	{
		ads_.SendMessage("HideNativeAd");
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(level);
	}
	
	public virtual void PausePopUp()
	{
		GUI.DrawTexture(new Rect(0, 0, 1280, 800), black_bg);
		GUI.DrawTexture(new Rect(Swidth - 631 - 10, Sheight / 2 - 315, 631, 631), pause_bg);
		GUI.DrawTexture(new Rect(Swidth - 315 - 224, Sheight / 2 - 200, 449, 76), pause_title);
		if (GUI.Button(new Rect(Swidth - 315 - 104 - 52 - 50, Sheight / 2 + 50, 104, 80), string.Empty, menu_btn))
		{
			Time.timeScale = 1;
			StartCoroutine(loadLevel(1));
			if (UnityEngine.PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads_.SendMessage("LogEvent", "Pause Menu Btn");
			}
		}
		if (GUI.Button(new Rect(Swidth - 315 - 52, Sheight / 2 + 50, 104, 80), string.Empty, retry_btn))
		{
			// timeScale is a global setting that survives a level load, so it is reset first to
			// keep the reloaded scene from starting frozen.
			Time.timeScale = 1;
			ads_.SendMessage("HideNativeAd");
			Application.LoadLevel(Application.loadedLevelName);
			if (UnityEngine.PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads_.SendMessage("LogEvent", "Pause Retry Btn");
			}
		}
		if (GUI.Button(new Rect(Swidth - 315 + 52 + 50, Sheight / 2 + 50, 104, 80), string.Empty, resume_btn))
		{
			Time.timeScale = 1;
			pause_ = false;
			ads_.SendMessage("HideNativeAd");
			if (UnityEngine.PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads_.SendMessage("LogEvent", "Pause Resume Btn");
			}
		}
	}
	
	public virtual void GameOver_popup()
	{
		GUI.DrawTexture(new Rect((Swidth / 2) - (gameover_bg.width / 2), (Sheight / 2) - (gameover_bg.height / 2), gameover_bg.width, gameover_bg.height), gameover_bg);
		// The distance shown is the bike's z position divided by 200 and rounded by F0: z 5000
		// gives 25 km.
		float distance_km = bikes_[UnityEngine.PlayerPrefs.GetInt("Bike_Num", 0)].transform.position.z / 200;
		GUI.Label(new Rect(Swidth / 2, Sheight / 2, 300, 100), string.Empty + distance_km.ToString("F0") + " km", textStyle);
		GUI.Label(new Rect(Swidth / 2, Sheight / 2 - 45, 300, 100), string.Empty + UnityEngine.PlayerPrefs.GetFloat("HighScore", 0).ToString("F0") + " km", textStyle);
		if (GUI.Button(new Rect(Swidth / 2 - 104 - 40, Sheight / 2 + 80, 104, 80), string.Empty, menu_btn))
		{
			StartCoroutine(loadLevel(1));
			if (UnityEngine.PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads_.SendMessage("LogEvent", "GameOver Menu Btn");
			}
		}
		if (GUI.Button(new Rect(Swidth / 2 + 40, Sheight / 2 + 80, 104, 80), string.Empty, retry_btn))
		{
			Application.LoadLevel(Application.loadedLevelName);
			if (UnityEngine.PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads_.SendMessage("LogEvent", "GameOver Retry Btn");
			}
		}
	}
	
	public static void AutoResize(int screenWidth, int screenHeight)
	{
		// Ratio of real to virtual size on each axis; parseFloat makes the division floating
		// point. A 1920 by 1200 screen with 1280 by 800 gives a scale of 1.5 on both axes.
		Vector2 reValue = new Vector2(Screen.width / UnityScript.Lang.UnityBuiltins.parseFloat(screenWidth), Screen.height / UnityScript.Lang.UnityBuiltins.parseFloat(screenHeight));
		GUI.matrix = UnityEngine.Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(reValue.x, reValue.y, 1));
	}
}
