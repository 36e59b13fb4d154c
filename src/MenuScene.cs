/*
 * Drives the main menu. On start it finds or creates the DataManager and waits until it reports
 * Started. It then fills the labels from its language table, sets the toggles and sliders from the
 * saved user data, and fades in from black. Each setting handler writes one value back into
 * dataManager.UserData and sets ModifyUserData. Buttons that leave the scene save user data and
 * then run DataManager's fade transition. The isButtonPress flag stays false while Init copies
 * stored values into the controls, so during that copy the toggle handlers write nothing and play
 * no sound. Update treats Escape as back or exit and spins the ring graphic.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class MenuScene : MonoBehaviour
{
	/// <summary>
	/// Store page opened by ButtonClick_MoreGames; the same string is also sent as the Date value
	/// of its analytics event.
	/// </summary>
	private const string UrlToApp = "https://play.google.com/store/apps/dev?id=0000000000000000000";

	/// <summary>
	/// Instantiated only when no object tagged DataManager exists in the scene, so a DataManager
	/// already present is reused instead of duplicated.
	/// </summary>
	public GameObject DataManagerPrefab;
	/// <summary>
	/// Assigned in Init once the DataManager object is found or created. The slider handlers check
	/// it for null; the other handlers use it directly.
	/// </summary>
	private DataManager dataManager;

	/// <summary>
	/// Labels filled by InitLang. All of them except label_RestorePurchases and label_Rate also
	/// have their shadows switched by FontShadowLabel.
	/// </summary>
	public Text label_StartGame;
	public Text label_Graphics;
	public Text label_Options;
	public Text label_MoreGames;
	public Text label_Exit;
	public Text label_Sound;
	public Text label_Music;
	public Text label_Language;
	public Text label_Leaderboard;
	public Text label_Shake;
	public Text label_Back1;
	public Text label_PlayGameService;
	public Text label_Ads;
	public Text label_MaxScale;
	public Text label_Damage;
	public Text label_Back2;
	public Text label_EnableCanvasAnimate;
	public Text label_EnableExplosion;
	public Text label_EnableSmoke;
	public Text label_EnableLeaves;
	public Text label_EnableWater;
	public Text label_Enable60FPS;
	public Text label_TreesAlpha;
	public Text label_NearestPath;
	public Text label_FontShadow;
	public Text label_RestorePurchases;
	public Text label_Rate;

	/// <summary>
	/// Each toggle mirrors one bool in dataManager.UserData: Init copies the stored value in, and
	/// the matching ButtonClick_ handler copies isOn back out.
	/// </summary>
	public Toggle CheckBox_MaxScale;
	public Toggle CheckBox_DamageLog;
	public Toggle CheckBox_FPS;
	public Toggle CheckBox_EnableCanvasAnimate;
	public Toggle CheckBox_EnableExplosion;
	public Toggle CheckBox_EnableSmoke;
	public Toggle CheckBox_EnableLeaves;
	public Toggle CheckBox_EnableWater;
	public Toggle CheckBox_Enable60FPS;
	public Toggle CheckBox_NearestPath;
	public Toggle CheckBox_FontShadow;
	public Toggle CheckBox_Shake;
	public Toggle CheckBox_PlayGameService;

	/// <summary>
	/// Rotated about its z axis every frame by Update.
	/// </summary>
	public Transform RingTransform;
	/// <summary>
	/// Click sound played by each toggle handler and when a remove-ads purchase is started.
	/// </summary>
	public AudioSource AudioSourceButtonUI;

	/// <summary>
	/// Init sets these from the saved sound volume, music volume and trees alpha;
	/// ButtonSoundVolume, ButtonMusicVolume and ButtonTreesAlpha read them back.
	/// </summary>
	public Slider SliderSound;
	public Slider SliderMusic;
	public Slider SliderTreesAlpha;

	/// <summary>
	/// Full-screen overlay passed to DataManager.FadeTransitionScene: Init uses target 0 to reveal
	/// the menu, and scene changes and exit use target 1.
	/// </summary>
	public Image ImageBlackBackground;

	/// <summary>
	/// Gate for the toggle handlers and the remove-ads button. It is false until Init has copied
	/// all stored values into the controls and becomes true right before the fade-in.
	/// </summary>
	private bool isButtonPress = false;

	/// <summary>
	/// Receives the Options and Graphics back triggers fired by the Escape key in Update.
	/// </summary>
	public Animator animator;

	public ButtonData btnLeaderboard;
	/// <summary>
	/// Init hides btnRemoveAds when advertising is unsupported or ads are already removed, and
	/// hides btnRestorePurchase unconditionally.
	/// </summary>
	public GameObject btnRemoveAds,btnPlayGameService,btnRestorePurchase,btnShake;

	/// <summary>
	/// Track which submenu is open. They are set by ButtonClick_Options and ButtonClick_Graphics,
	/// cleared by Escape, and read by Update to choose between going back and quitting.
	/// </summary>
	private bool isOptionsMenu;
	private bool isGraphicsMenu;

	/// <summary>
	/// Replaced in Init by the DataManager's language table. InitLang indexes it directly, so each
	/// key it reads must be present or the lookup throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, string> Dictionary_Lang = new Dictionary<string, string>();

	void Start()
	{
		// Restores normal time so the one-second and 0.6-second WaitForSeconds delays, which use
		// scaled time, run at their stated length.
		Time.timeScale = 1.0f;
		StartCoroutine (Init ());
	}

	/// <summary>
	/// Only called from Init after Dictionary_Lang has been replaced. Both back labels share
	/// LABEL_BACK, and several keys have no LABEL_ prefix.
	/// </summary>
	void InitLang()
	{
		label_StartGame.text = Dictionary_Lang["LABEL_START_GAME"];
		label_Options.text = Dictionary_Lang["LABEL_OPTIONS"];
		label_Graphics.text = Dictionary_Lang["LABEL_GRAPHICS"];
		label_MoreGames.text = Dictionary_Lang["LABEL_MORE_GAMES"];
		label_Exit.text = Dictionary_Lang["LABEL_EXIT"];
		label_Sound.text = Dictionary_Lang["LABEL_SOUND"];
		label_Music.text = Dictionary_Lang["LABEL_MUSIC"];
		label_Language.text = Dictionary_Lang["LABEL_LANGUAGE"];
		label_Back1.text = Dictionary_Lang["LABEL_BACK"];
		label_Back2.text = Dictionary_Lang["LABEL_BACK"];
		label_Shake.text = Dictionary_Lang["LABEL_SHAKE"];
		label_PlayGameService.text = Dictionary_Lang["LABEL_PLAYGAMESERVICE"];
		label_Ads.text = Dictionary_Lang["LABEL_ADS"];
		label_MaxScale.text = Dictionary_Lang["LABEL_MAX_SCALE"];
		label_EnableSmoke.text = Dictionary_Lang["LABEL_SMOKE"];
		label_EnableLeaves.text = Dictionary_Lang["LABEL_LEAVES"];
		label_EnableExplosion.text = Dictionary_Lang["LABEL_EXPLOSION"];
		label_EnableCanvasAnimate.text = Dictionary_Lang["LABEL_UI_ANIMATE"];
		label_EnableWater.text = Dictionary_Lang["LABEL_WATER_ANIMATE"];
		label_Enable60FPS.text =Dictionary_Lang["LABEL_60FPS"];
		label_Damage.text = Dictionary_Lang["LABEL_DAMAGE"];
		label_Leaderboard.text = Dictionary_Lang["LABEL_LEADERBOARD"];
		label_TreesAlpha.text = Dictionary_Lang["TREES_ALPHA"];
		label_NearestPath.text = Dictionary_Lang["TARGET_NEAREST_PATH"];
		label_FontShadow.text = Dictionary_Lang["FONT_SHADOW"];
		label_RestorePurchases.text = Dictionary_Lang["RESTORE_PURCHASES"];
		label_Rate.text = Dictionary_Lang["LABEL_RATE_BUTTON"];
	}

	/// <summary>
	/// Coroutine, because the DataManager may still be starting when the menu loads; every step
	/// after the wait depends on its language table and user data.
	/// </summary>
	private IEnumerator Init()
	{
		// Reuses an existing DataManager found by tag; otherwise one is created from the prefab at
		// the origin.
		GameObject dataManagerObject = GameObject.FindGameObjectWithTag("DataManager");
		if (dataManagerObject == null) 
		{
			dataManagerObject = Instantiate(DataManagerPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		}

		if (dataManagerObject != null) 
		{
			dataManager = dataManagerObject.GetComponent<DataManager>();
		}
			
		// Polls once per frame until the DataManager reports Started, since its dictionaries and
		// UserData are read immediately afterwards.
		while (dataManager.status != ManagerStatus.Started) 
		{
			yield return null;
		}

		Dictionary_Lang = dataManager.Dictionary_Languages;

		InitLang ();
		
		// The leaderboard button is enabled only while the DataManager reports a connection.
		if (dataManager.isConnected) 
		{
			btnLeaderboard.EnableButton ();
		} 
		else 
		{
			btnLeaderboard.DisableButton ();
		}

		if (!Advertisement.isSupported) 
		{
			btnRemoveAds.SetActive (false);
		}
			
		btnRestorePurchase.gameObject.SetActive (false);

		// Keeps the toggle handlers inert while stored values are pushed into the controls below.
		isButtonPress = false;
		CheckBox_PlayGameService.isOn = dataManager.UserData.PlayGameService;
	
		if (dataManager.isRemoveAds) 
		{
			btnRemoveAds.SetActive (false);
		}

		CheckBox_Shake.isOn = dataManager.UserData.EnableShake;
		CheckBox_EnableCanvasAnimate.isOn = dataManager.UserData.EnableCanvasAnimate;
		CheckBox_EnableExplosion.isOn = dataManager.UserData.EnableExplosion;
		CheckBox_EnableSmoke.isOn = dataManager.UserData.EnableSmoke;
		CheckBox_EnableLeaves.isOn = dataManager.UserData.EnableLeaves;
		CheckBox_EnableWater.isOn = dataManager.UserData.EnableWater;
		CheckBox_Enable60FPS.isOn =dataManager.UserData.Enable60FPS;
		CheckBox_MaxScale.isOn = dataManager.UserData.MaxScale;
		CheckBox_DamageLog.isOn = dataManager.UserData.DamageLog;
		CheckBox_FPS.isOn = dataManager.UserData.DisplayFPS;
		CheckBox_NearestPath.isOn = dataManager.UserData.NearestPath;
		CheckBox_FontShadow.isOn = dataManager.UserData.FontShadow;
		SliderSound.value = dataManager.UserData.SoundVolume;
		SliderMusic.value = dataManager.UserData.MusicVolume;
		SliderTreesAlpha.value = dataManager.UserData.TreesAlpha;

		// From here on, toggle changes are treated as user input.
		isButtonPress = true;
		// Fades the black overlay to 0 with no target scene, revealing the menu.
		StartCoroutine(dataManager.FadeTransitionScene(ImageBlackBackground, 0,string.Empty));
	}

	/// <summary>
	/// Records the open submenu so that Escape in Update fires Press_Options_Back rather than
	/// exiting.
	/// </summary>
	public void ButtonClick_Options()
	{
		isOptionsMenu = true;
		isGraphicsMenu = false;
	}

	public void ButtonClick_Graphics()
	{
		isGraphicsMenu = true;
		isOptionsMenu = false;
	}


	/// <summary>
	/// Saves settings, then writes this scene's name under the rate_scene PlayerPrefs key and saves
	/// it at once, before fading out to RateScene.
	/// </summary>
	public void ButtonClick_StartRateScene()
	{
		dataManager.SaveUserData(false);
		PlayerPrefs.SetString ("rate_scene", "MenuScene");
		PlayerPrefs.Save ();
		StartCoroutine(dataManager.FadeTransitionScene (ImageBlackBackground, 1, "RateScene"));
	}

	/// <summary>
	/// Saves settings first; the fade to LevelScene follows in cStartGame after a delay.
	/// </summary>
	public void ButtonClick_StartLevelScene()
	{
		dataManager.SaveUserData (false);
		StartCoroutine (cStartGame ());
	}

	IEnumerator cStartGame()
	{
		// One second of scaled time passes before the music fades and the scene transition starts.
		yield return new WaitForSeconds (1.0f);
		dataManager.FadeOutMusic ();
		StartCoroutine (dataManager.FadeTransitionScene (ImageBlackBackground, 1.0f, "LevelScene"));
	}

	/// <summary>
	/// Sends a custom analytics event named _ButtonClick with the active scene name, the action
	/// name and the store URL, then opens that URL.
	/// </summary>
	public void ButtonClick_MoreGames()
	{
		string eventName = "_ButtonClick";
		Dictionary<string,object> analyticsData = new Dictionary<string,object>();
		analyticsData.Add ("Scene", SceneManager.GetActiveScene ().name);
		analyticsData.Add ("Action",  "ButtonClick_MoreGames");
		analyticsData.Add ("Date", UrlToApp);
		Analytics.CustomEvent (eventName, analyticsData);
		Application.OpenURL(UrlToApp);
	}
		
	/// <summary>
	/// Fades straight to LanguageScene; unlike the other scene changes, it does not save user data
	/// first.
	/// </summary>
	public void ButtonClick_Language()
	{
		StartCoroutine(dataManager.FadeTransitionScene (ImageBlackBackground, 1,"LanguageScene"));
	}

	/// <summary>
	/// Applies the sound volume immediately through DataManager and stores it in UserData. Unlike
	/// the toggle handlers, it is not gated by isButtonPress, only by dataManager being set.
	/// </summary>
	public void ButtonSoundVolume()
	{
		if (dataManager != null) 
		{
			dataManager.SetSoundVolume (SliderSound.value);
			dataManager.UserData.SoundVolume = SliderSound.value;
			// Only marks the data as modified; nothing here writes it to storage.
			dataManager.ModifyUserData = true;
		}
	}

	/// <summary>
	/// Music counterpart of ButtonSoundVolume, with the same null check and the same modified flag.
	/// </summary>
	public void ButtonMusicVolume()
	{
		if (dataManager != null) 
		{
			dataManager.SetMusicVolume (SliderMusic.value);
			dataManager.UserData.MusicVolume = SliderMusic.value;
			dataManager.ModifyUserData = true;
		}
	}

	/// <summary>
	/// While ads are still on, this starts the remove-ads purchase through DataManager; if they are
	/// already off, it only hides the button.
	/// </summary>
	public void ButtonClick_RemoveAds()
	{
		if (isButtonPress) 
		{
			if (!dataManager.isRemoveAds) 
			{
				dataManager.BuyProductID ("net.defensezone3.removeads");
				AudioSourceButtonUI.Play ();
					
			} 
			else 
			{
				btnRemoveAds.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Stores the toggle state and then signs in to or out of the game service to match it.
	/// </summary>
	public void ButtonClick_PlayGameService()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.PlayGameService = CheckBox_PlayGameService.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();

			if (dataManager.UserData.PlayGameService) 
			{
				dataManager.SignIn ();
			}
			else 
			{
				dataManager.SignOut ();
			}
		}
	}

	public void ButtonClick_DisplayFPS()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.DisplayFPS = CheckBox_FPS.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_NearestPath()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.NearestPath= CheckBox_NearestPath.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	/// <summary>
	/// Besides storing the setting, it re-applies every label shadow at once through
	/// FontShadowLabel.
	/// </summary>
	public void ButtonClick_FontShadow()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.FontShadow = CheckBox_FontShadow.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
			FontShadowLabel ();
		}
	}

	public void ButtonClick_DamageLog()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.DamageLog = CheckBox_DamageLog.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_MaxScale()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.MaxScale = CheckBox_MaxScale.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_EnableCanvasAnimate()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.EnableCanvasAnimate = CheckBox_EnableCanvasAnimate.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_EnableShake()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.EnableShake = CheckBox_Shake.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_EnableExplosion()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.EnableExplosion = CheckBox_EnableExplosion.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_EnableSmoke()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.EnableSmoke = CheckBox_EnableSmoke.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_EnableLeaves()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.EnableLeaves = CheckBox_EnableLeaves.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	public void ButtonClick_EnableWater()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.EnableWater = CheckBox_EnableWater.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
		}
	}

	/// <summary>
	/// Applies the frame rate immediately: 60 when the toggle is on, 30 when it is off.
	/// </summary>
	public void ButtonClick_Enable60FPS()
	{
		if (isButtonPress) 
		{
			dataManager.UserData.Enable60FPS = CheckBox_Enable60FPS.isOn;
			dataManager.ModifyUserData = true;
			AudioSourceButtonUI.Play ();
			if (dataManager.UserData.Enable60FPS) 
			{
				Application.targetFrameRate = 60;
			} 
			else 
			{
				Application.targetFrameRate = 30;
			}
		}
	}

	/// <summary>
	/// Shows the leaderboard stored under the All key of DataManager's leaderboard table.
	/// </summary>
	public void ButtonClick_Leaderboard()
	{
		dataManager.DM_ShowLeaderboard (dataManager.Dictionary_LeaderBoard["All"]);
	}

	/// <summary>
	/// Asks DataManager to restore purchases, then saves user data.
	/// </summary>
	public void ButtonClick_RestorePurchases()
	{
		dataManager.RestorePurchases ();
		dataManager.SaveUserData (false);
	}

	/// <summary>
	/// Saves settings, starts a fade to black with no target scene, and starts QuitDelay in
	/// parallel.
	/// </summary>
	public void ButtonClick_ExitGame()
	{
		dataManager.SaveUserData (false);
		StartCoroutine(dataManager.FadeTransitionScene (ImageBlackBackground, 1.0f, string.Empty));
		StartCoroutine(QuitDelay ());
	}

	/// <summary>
	/// Saves ad data, waits 0.6 seconds of scaled time while the fade begun by ButtonClick_ExitGame
	/// runs, then quits.
	/// </summary>
	IEnumerator QuitDelay()
	{
		dataManager.SaveAdsData ();
		yield return new WaitForSeconds (0.6f);
		Application.Quit ();
	}
		
	/// <summary>
	/// Stores the trees alpha slider value and marks the data modified. Nothing is applied to the
	/// scene here, unlike the volume sliders.
	/// </summary>
	public void ButtonTreesAlpha()
	{
		if (dataManager != null) 
		{
			dataManager.UserData.TreesAlpha = SliderTreesAlpha.value;
			dataManager.ModifyUserData = true;
		}
	}

	void Update()
	{
		// Escape acts as back. With no submenu open it runs ButtonClick_ExitGame; otherwise it
		// fires the matching back trigger and clears both submenu flags.
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			if (!isOptionsMenu && !isGraphicsMenu) 
			{
				ButtonClick_ExitGame ();
			} 
			else if (isOptionsMenu && !isGraphicsMenu) 
			{
				animator.SetTrigger ("Press_Options_Back");
				isOptionsMenu = false;
				isGraphicsMenu = false;
			}
			else if (isGraphicsMenu && !isOptionsMenu) 
			{
				animator.SetTrigger ("Press_Graphics_Back");
				isOptionsMenu = false;
				isGraphicsMenu = false;
			}
		}

		// Rotate RingTransform
		float speed = Time.deltaTime * 33.0f;
		RingTransform.eulerAngles = new Vector3 (0, 0, RingTransform.eulerAngles.z + speed);
	}

	/// <summary>
	/// Called from ButtonClick_FontShadow to make the label shadows match the FontShadow setting.
	/// For each label, the second Shadow component is set in every case; the first is set only when
	/// the label has exactly two.
	/// </summary>
	void FontShadowLabel()
	{
		bool isShadow = dataManager.UserData.FontShadow;

		Shadow[] shadows = label_StartGame.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Options.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Graphics.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_MoreGames.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Exit.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Sound.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Music.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Language.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Back1.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Back2.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Shake.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_PlayGameService.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Ads.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_MaxScale.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_EnableSmoke.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_EnableLeaves.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_EnableExplosion.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_EnableCanvasAnimate.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_EnableWater.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Enable60FPS.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Damage.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_Leaderboard.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_TreesAlpha.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_NearestPath.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;

		shadows = label_FontShadow.GetComponents<Shadow> ();
		if (shadows.Length == 2) 
		{
			shadows [0].enabled = isShadow;
		}
		shadows [1].enabled = isShadow;
	}
}
