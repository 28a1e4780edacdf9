/*
 * Runs the bike selection screen and stores everything in PlayerPrefs: the shown bike index under
 * Bike_Num, cash, per-bike unlock flags, chosen mode and whether help pages appear. Update finds
 * the shared Ads and bgMusic objects lazily and handles Escape, while OnGUI draws one of three
 * views in a scaled 1280x800 layout: a loading screen, paged help, or the bike carousel with buy
 * and play buttons. Play goes through PlayMode, which either shows help first or sets load_ and
 * starts loadNext. The next scene is picked there from the mode value. OnGUI draws nothing else
 * while ModePanel or VRPanel is active, so those panels must be hidden (ModeSelection does this)
 * before the carousel appears.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class BikeSelect : MonoBehaviour
{
	public GameObject[] biker_;
	
	public GUIStyle left_;
	
	public GUIStyle right_;
	
	public GUIStyle back_;
	
	public GUIStyle play_;
	
	public GUIStyle buy_;
	
	public GUIStyle cash_;
	
	public Texture title_;
	
	public Texture[] title_locked;
	
	public Texture[] title_unlocked;
	
	public Texture[] help_tex;
	
	public Texture[] help_tex_gamepad;
	
	public Texture bg_black;
	
	public GUIStyle next_btn;
	
	public GUIStyle dont_show;
	
	public GUIStyle dont_show_tick;
	
	public Texture loading_;
	
	public bool load_;
	
	public bool help_;
	
	public bool help_gamepad;
	
	/// <summary>
	/// Index of the help page being shown; the normal and gamepad help views share it.
	/// </summary>
	private int h_ind;
	
	public bool modeScreen;
	
	public int[] price_;
	
	/// <summary>
	/// Resting spot of the shown bike; pos_1 and pos_2 are the right and left off-screen spots used
	/// when sliding bikes in and out.
	/// </summary>
	public Vector3 pos_ = new Vector3(0.4F, 1f, -7f);
	
	public Vector3 pos_1 = new Vector3(10f, 1f, -7f);
	
	public Vector3 pos_2 = new Vector3(-10f, 1f, -7f);
	
	public GameObject objsound_;
	
	public AudioClip sound_clip;
	
	public AudioClip purchase_sound;
	
	public AudioClip selectBike_;
	
	public AudioClip buzz_;
	
	/// <summary>
	/// Virtual layout size that every GUI rectangle here is written against; AutoResize scales it
	/// to the real screen.
	/// </summary>
	public int Swidth = 1280;
	
	public int Sheight = 800;
	
	public GameObject ModePanel;
	
	public GameObject VRPanel;
	
	public Texture loading_Tex;
	
	public GameObject ads;
	
	public BikeSelect()
	{
	}
	
	public virtual void Start()
	{
		// Marks bikes 0 and 1 as unlocked on every visit, so they never need buying.
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("BikeLock", 0), 1);
		PlayerPrefs.SetInt(RuntimeServices.op_Addition("BikeLock", 1), 1);
		// Slides the last chosen bike to the resting spot over 4 seconds.
		iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_, 4);
		StartCoroutine_Auto(soundPlay());
	}
	
	public virtual IEnumerator soundPlay()
	{
		// The selection sound plays, after a one-second delay, only when the Sound preference is
		// 0; the same check gates every sound below.
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			yield return new WaitForSeconds(1f);
			GetComponent<AudioSource>().clip = selectBike_;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void Update()
	{
		// Looks up the Ads object each frame until it exists, then shows the banner and logs this
		// screen once.
		if (!ads)
		{
			ads = GameObject.Find("Ads");
			if (ads)
			{
				ads.SendMessage("ShowBanner");
				if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
				{
					ads.SendMessage("LogScreen", Application.loadedLevelName);
				}
			}
		}
		
		// Finds the background music object and restarts it if sound is on and it is silent.
		if (!objsound_)
		{
			objsound_ = GameObject.Find("bgMusic");
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && !objsound_.GetComponent<AudioSource>().isPlaying)
			{
	 			objsound_.GetComponent<AudioSource>().Play();
			}
		}
		
		// Escape while the mode panel is up, with no help showing, returns to scene 0.
		if (Input.GetKeyDown(KeyCode.Escape) && ModePanel.active && !help_gamepad && !help_)
		{
			if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads.SendMessage("LogScreen", "Back To Main");
			}
			Application.LoadLevel(0);
		}
		// Escape on the carousel itself, with no panel or help showing, opens the VR panel instead
		// of leaving.
		if (Input.GetKeyDown(KeyCode.Escape) && !ModePanel.active && !VRPanel.active && !help_gamepad && !help_)
		{
			VRPanel.SetActive(true);
		}
	}
		
	public virtual void OnGUI()
	{
		// Must run before any drawing so the fixed rectangles below land correctly on the real
		// screen.
		AutoResize(this.Swidth, this.Sheight);
		if (load_)
		{
			// Mode 0 draws a small loading image centred near the bottom; any other mode covers
			// the whole screen.
			if (PlayerPrefs.GetInt("mode", 0) == 0)
			{
				GUI.DrawTexture(new Rect(Swidth / 2 - loading_.width / 2, Sheight - loading_.height - 20, loading_.width, loading_.height), loading_);
			}
			else
			{
				GUI.DrawTexture(new Rect(0f, 0f, Swidth, Sheight), loading_Tex);
			}
		}
		else
		{
			// Leaves the screen to the active panel; no carousel or help is drawn under it.
			if (ModePanel.active || VRPanel.active)
			{
				return;
			}
			
			if (help_)
			{
				GUI.DrawTexture(new Rect(0f, 0f, Swidth, Sheight), bg_black);
				GUI.DrawTexture(new Rect(0f, 0f, Swidth, Sheight), help_tex[h_ind]);
				// The top-right toggle flips the Help preference; once it is 1, PlayMode skips
				// these pages next time.
				if (PlayerPrefs.GetInt("Help", 0) == 0)
				{
					if (GUI.Button(new Rect(Swidth - 335, 0, 335f, 102f), string.Empty, dont_show))
					{
						PlayerPrefs.SetInt("Help", 1);
					}
				}
				else
				{
					if (GUI.Button(new Rect(Swidth - 335, 0, 335f, 102f), string.Empty, dont_show_tick))
					{
						PlayerPrefs.SetInt("Help", 0);
					}
				}
				
				// Next is offered until the last page; there Play replaces it and starts loading.
				// Example: with 3 pages, h_ind 0 and 1 show Next and h_ind 2 shows Play.
				if (h_ind < help_tex.Length - 1)
				{
					if (GUI.Button(new Rect(Swidth - 210, Sheight - 90, 210f, 90f), string.Empty, next_btn))
					{
						h_ind++;
					}
				}
				else
				{
					if (GUI.Button(new Rect(Swidth - 210, Sheight - 90, 210f, 90f), string.Empty, play_))
					{
						help_play();
					}
				}
				
				// Back appears from the second page on, so h_ind never drops below 0.
				if (h_ind > 0)
				{
					if (GUI.Button(new Rect(0f, Sheight - 90, 210f, 90f), string.Empty, back_))
					{
						h_ind--;
					}
				}
			}
			else
			{
				// Same paging as above, using the gamepad pages and the Help_gamepad preference.
				if (help_gamepad)
				{
					GUI.DrawTexture(new Rect(0f, 0f, Swidth, Sheight), bg_black);
					GUI.DrawTexture(new Rect(0f, 0f, Swidth, Sheight), help_tex_gamepad[h_ind]);
					if (PlayerPrefs.GetInt("Help_gamepad", 0) == 0)
					{
						if (GUI.Button(new Rect(Swidth - 335, 0, 335f, 102f), string.Empty, dont_show))
						{
							PlayerPrefs.SetInt("Help_gamepad", 1);
						}
					}
					else
					{
						if (GUI.Button(new Rect(Swidth - 335, 0, 335f, 102f), string.Empty, dont_show_tick))
						{
							PlayerPrefs.SetInt("Help_gamepad", 0);
						}
					}
					
					if (h_ind < help_tex_gamepad.Length - 1)
					{
						if (GUI.Button(new Rect(Swidth - 210, Sheight - 90, 210f, 90f), string.Empty, next_btn))
						{
							h_ind++;
						}
					}
					else
					{
						if (GUI.Button(new Rect(Swidth - 210, Sheight - 90, 210f, 90f), string.Empty, play_))
						{
							help_play();
						}
					}
					
					if (h_ind > 0)
					{
						if (GUI.Button(new Rect(0f, Sheight - 90, 210f, 90f), string.Empty, back_))
						{
							h_ind--;
						}
					}
				}
				else
				{
					// The left arrow exists only when a lower bike index exists.
					if (PlayerPrefs.GetInt("Bike_Num", 0) != 0)
					{
						if (GUI.Button(new Rect(50f, Sheight / 2 - 76, 143f, 152f), string.Empty, left_))
						{
							if (PlayerPrefs.GetInt("Sound", 0) == 0)
							{
								GetComponent<AudioSource>().clip = sound_clip;
								GetComponent<AudioSource>().Play();
							}
							// The current bike slides off to the right, the index drops by one,
							// and the new bike is placed on the left and slid in. Example: index 2
							// becomes 1, bike 2 goes to x 10 and bike 1 comes in from x -10.
							iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_1, 4);
							PlayerPrefs.SetInt("Bike_Num", PlayerPrefs.GetInt("Bike_Num", 0) - 1);
							biker_[PlayerPrefs.GetInt("Bike_Num", 0)].transform.position = pos_2;
							iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_, 4);
						}
					}
					
					// The right arrow exists only while a higher index exists, keeping Bike_Num
					// inside biker_.
					if (PlayerPrefs.GetInt("Bike_Num", 0) < biker_.Length - 1)
					{
						if (GUI.Button(new Rect(Swidth - 143 - 50, Sheight / 2 - 76, 143f, 152f), string.Empty, right_))
						{
							if (PlayerPrefs.GetInt("Sound", 0) == 0)
							{
								GetComponent<AudioSource>().clip = sound_clip;
								GetComponent<AudioSource>().Play();
							}
							// Mirror of the left move: the old bike leaves to the left and the
							// next one enters from the right.
							iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_2, 4);
							PlayerPrefs.SetInt("Bike_Num", PlayerPrefs.GetInt("Bike_Num", 0) + 1);
							biker_[PlayerPrefs.GetInt("Bike_Num", 0)].transform.position = pos_1;
							iTween.MoveTo(biker_[PlayerPrefs.GetInt("Bike_Num", 0)], pos_, 4);
						}
					}
					
					// Cash balance shown at the top right.
					GUI.Label(new Rect(Swidth - 223 - 10, 10f, 223f, 67f), RuntimeServices.op_Addition(string.Empty, PlayerPrefs.GetInt("Cash", 0).ToString()), cash_);
					// A bike counts as locked while its BikeLock flag, keyed by the bike index, is
					// 0; locked bikes show a buy button, unlocked ones a play button.
					if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("BikeLock", PlayerPrefs.GetInt("Bike_Num", 0)), 0) == 0)
					{
						GUI.DrawTexture(new Rect(Swidth / 2 - title_locked[PlayerPrefs.GetInt("Bike_Num", 0)].width / 2, 200f, title_locked[PlayerPrefs.GetInt("Bike_Num", 0)].width, title_locked[PlayerPrefs.GetInt("Bike_Num", 0)].height), title_locked[PlayerPrefs.GetInt("Bike_Num", 0)]);
						if (GUI.Button(new Rect(Swidth - 208, Sheight - 97, 208f, 97f), string.Empty, buy_))
						{
							if (PlayerPrefs.GetInt("Sound", 0) == 0)
							{
								GetComponent<AudioSource>().clip = purchase_sound;
								GetComponent<AudioSource>().Play();
							}
							Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(price_[PlayerPrefs.GetInt("Bike_Num", 0)], ":"), PlayerPrefs.GetInt("Cash", 0)));
							// The purchase goes through only when the price is strictly below the
							// cash. Example: price 500 and cash 500 plays the buzz; cash 501
							// leaves 1 and unlocks the bike.
							if (price_[PlayerPrefs.GetInt("Bike_Num", 0)] < PlayerPrefs.GetInt("Cash", 0))
							{
								if (PlayerPrefs.GetInt("Sound", 0) == 0)
								{
									GetComponent<AudioSource>().clip = purchase_sound;
									GetComponent<AudioSource>().Play();
								}
								PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) - price_[PlayerPrefs.GetInt("Bike_Num", 0)]);
								PlayerPrefs.SetInt(RuntimeServices.op_Addition("BikeLock", PlayerPrefs.GetInt("Bike_Num", 0)), 1);
							}
							else
							{
								if (PlayerPrefs.GetInt("Sound", 0) == 0)
								{
									GetComponent<AudioSource>().clip = buzz_;
									GetComponent<AudioSource>().Play();
								}
							}
							if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
							{
								ads.SendMessage("LogScreen", "Buy");
							}
						}
					}
					else
					{
						GUI.DrawTexture(new Rect(Swidth / 2 - title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)].width / 2, 200f, title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)].width, title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)].height), title_unlocked[PlayerPrefs.GetInt("Bike_Num", 0)]);
						if (GUI.Button(new Rect(Swidth - 210, Sheight - 90, 210f, 90f), string.Empty, play_))
						{
							PlayMode();
						}
					}
					
					// Back from the carousel reopens the VR panel rather than leaving the scene.
					if (GUI.Button(new Rect(0f, Sheight - 90, 210f, 90f), string.Empty, back_))
					{
						VRPanel.SetActive(true);
					}
					GUI.DrawTexture(new Rect(Swidth / 2 - title_.width / 2, Sheight - title_.height, title_.width, title_.height), title_);
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the chosen mode and hides both panels, which lets OnGUI draw the carousel again.
	/// </summary>
	public virtual void ModeSelection(int mode)
	{
		PlayerPrefs.SetInt("mode", mode);
		ModePanel.SetActive(false);
		VRPanel.SetActive(false);
	}
	
	/// <summary>
	/// Mode 0 loads at once; modes 1 and 2 first show their help pages unless the matching
	/// preference is 1. Any other mode value does nothing.
	/// </summary>
	public virtual void PlayMode()
	{
		int mode = PlayerPrefs.GetInt("mode", 0);
		if (mode == 0)
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				GetComponent<AudioSource>().clip = sound_clip;
				GetComponent<AudioSource>().Play();
			}
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && objsound_.GetComponent<AudioSource>().isPlaying)
			{
				objsound_.GetComponent<AudioSource>().Pause();
			}
			
			if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
			{
				ads.SendMessage("LogScreen", "Play Button");
			}
			load_ = true;
			StartCoroutine_Auto(loadNext());
		}
		else
		{
			if (mode == 1)
			{
				if (PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					GetComponent<AudioSource>().clip = sound_clip;
					GetComponent<AudioSource>().Play();
				}
				if (PlayerPrefs.GetInt("Sound", 0) == 0 && objsound_.GetComponent<AudioSource>().isPlaying)
				{
					objsound_.GetComponent<AudioSource>().Pause();
				}
				
				// Setting help_ switches OnGUI to the help pages; loading then waits for the last
				// page's Play button.
				if (PlayerPrefs.GetInt("Help", 0) == 0)
				{
					help_ = true;
				}
				else
				{
					load_ = true;
					StartCoroutine_Auto(loadNext());
				}
				if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
				{
					ads.SendMessage("LogScreen", "Play Button");
				}
			}
			else if (mode == 2)
			{
				if (PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					GetComponent<AudioSource>().clip = sound_clip;
					GetComponent<AudioSource>().Play();
				}
				if (PlayerPrefs.GetInt("Sound", 0) == 0 && objsound_.GetComponent<AudioSource>().isPlaying)
				{
					objsound_.GetComponent<AudioSource>().Pause();
				}
				
				if (PlayerPrefs.GetInt("Help_gamepad", 0) == 0)
				{
					help_gamepad = true;
				}
				else
				{
					load_ = true;
					StartCoroutine_Auto(loadNext());
				}
				if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
				{
					ads.SendMessage("LogScreen", "Play Button");
				}
			}
		}
	}
	
	/// <summary>
	/// Starts loading from the last help page, pausing the background music as PlayMode does.
	/// </summary>
	private void help_play()
	{
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			GetComponent<AudioSource>().clip = sound_clip;
			GetComponent<AudioSource>().Play();
		}
		if (PlayerPrefs.GetInt("Sound", 0) == 0 && objsound_.GetComponent<AudioSource>().isPlaying)
		{
			objsound_.GetComponent<AudioSource>().Pause();
		}
		
		load_ = true;
		StartCoroutine_Auto(loadNext());
		if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
		{
			ads.SendMessage("LogScreen", "Play Button");
		}
	}
	
	/// <summary>
	/// Hides the banner and waits half a second so the loading screen, already enabled by load_, is
	/// drawn before the scene change.
	/// </summary>
	public virtual IEnumerator loadNext()
	{
		ads.SendMessage("HideAdmobbanner");
		yield return new WaitForSeconds(0.5F);
		// Modes 1 and 2 share the VR gameplay scene; any other value loads the standard one.
		if (PlayerPrefs.GetInt("mode") == 1 || PlayerPrefs.GetInt("mode") == 2)
		{
			Application.LoadLevel("GamePlayVR");
		}
		else
		{
			Application.LoadLevel("GamePlay");
		}
	}
	
	/// <summary>
	/// Returns to scene 0 after the same half-second delay.
	/// </summary>
	public virtual IEnumerator loadPre()
	{
		yield return new WaitForSeconds(0.5F);
		Application.LoadLevel(0);
	}
	
	public virtual void BackToMain()
	{
		if (PlayerPrefs.GetInt("SendAnalytics", 0) == 0)
		{
			ads.SendMessage("LogScreen", "Back To Main");
		}
		StartCoroutine_Auto(loadPre());
	}
	
	/// <summary>
	/// Builds a scale-only GUI matrix from real to virtual size. Example: a 1920x1200 screen with
	/// 1280x800 gives a scale of 1.5 on both axes.
	/// </summary>
	public static void AutoResize(int screenWidth, int screenHeight)
	{
		Vector2 resizeRatio = new Vector2(Screen.width / UnityBuiltins.parseFloat(screenWidth), Screen.height / UnityBuiltins.parseFloat(screenHeight));
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x, resizeRatio.y, 1f));
	}
}
