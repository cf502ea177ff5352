/*
 * Drives the game's menu flow from one instance that survives scene loads: it switches panels
 * through main menu, hero selection, mode selection, level list, gameplay, pause and level end,
 * and loads scenes asynchronously behind a loading panel. Cash and progress live in PlayerPrefs.
 * The reward from a level end waits in killReward until a restart, next-level or main-menu button
 * adds it to PlayerCash, and a rewarded video can double it first. The move field, set by the menu
 * buttons, picks the point Update eases the main camera toward. Pausing or ending a level sets
 * Time.timeScale to zero, and the buttons that leave those menus set it back to one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
	[SerializeField]
	private bool debug;

	[SerializeField]
	private GameObject mainMenu, userHeroSelectionMenu, levelsMenu;
	[SerializeField]
	private GameObject gamePausedMenu, levelClearMenu, levelFailedMenu, gamePlayMenu;
	[SerializeField]
	private GameObject modeSelectionMenu, loadingPanel;

	[SerializeField]
	private Text playerCashText;
	[SerializeField]
	private Text goKillCount;
	[SerializeField]
	private Text goReward;
	[SerializeField]
	private Text gcKillCount;
	[SerializeField]
	private Text gcReward;
	[SerializeField]
	private GameObject goX2Button;
	[SerializeField]
	private GameObject gcX2Button;

	[SerializeField]
	private int numberOfLevels;

	[SerializeField]
	private GameObject levelPrefab;
	[SerializeField]
	private Transform levelsParent;

	/// <summary>
	/// Reward from the last level end that is not yet added to PlayerCash; it is set back to zero
	/// once added.
	/// </summary>
	int killReward;
	/// <summary>
	/// Selected game mode. It keys the unlocked-level PlayerPrefs entry and offsets the gameplay
	/// scene build index, so mode 0 loads scene 2 and mode 1 loads scene 3.
	/// </summary>
	int mode = 0;

	static UIManager _instance;
	public static UIManager SharedInstance
	{
		get
		{
			return _instance;
		}
	}

	public int CurrentSelectedHero
	{
		get
		{
			return PlayerPrefs.GetInt("_selectedUserHero", 0);
		}
		set
		{
			PlayerPrefs.SetInt("_selectedUserHero", value);
		}
	}

	public int PlayerCash
	{
		get
		{
			return PlayerPrefs.GetInt("_cash", 0);
		}
		set
		{
			// The value is saved before the label changes. {0:C0} formats it as currency with no
			// decimal places in the current culture.
			PlayerPrefs.SetInt("_cash", value);
			if (playerCashText != null)
			{
				playerCashText.text = string.Format("{0:C0}", value);
			}
		}
	}
	public int UnlockedLevelNumber
	{
		get
		{
			// For Testing...
			if (debug)
			{
				// With debug on, every level reads as unlocked and the saved value is ignored.
				return numberOfLevels;
			}
			// Saved once per mode, defaulting to 1 so the first level is open.
			return PlayerPrefs.GetInt("_lvlUnlocked_" + mode, 1);
		}
		set
		{
			PlayerPrefs.SetInt("_lvlUnlocked_" + mode, value);
		}
	}

	/// <summary>
	/// Zero means no level is picked yet; OnLevelsMenuNextClicked then uses the highest unlocked
	/// level.
	/// </summary>
	public int CurrentSelectedLevel { get; set; }
    public Animator anim;

    /// <summary>
    /// Only the first instance is kept across scene loads, and any later copy is destroyed at once,
    /// so SharedInstance always refers to that first one. target[0] is found by name only when its
    /// serialized slot is empty.
    /// </summary>
    private void Awake()
	{
		// Singleton...
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			if (target[0] == null)
			{
				target[0] = GameObject.Find("Point00").transform;
			}
        }
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	private void Start()
	{
		mainMenu.SetActive(true);
		if (target[0] == null)
		{
			target[0] = GameObject.Find("Point00").transform;
		}

			levelsMenu.SetActive(false);
        userHeroSelectionMenu.SetActive(false);
        gamePausedMenu.SetActive(false);
		levelClearMenu.SetActive(false);
		levelFailedMenu.SetActive(false);
		gamePlayMenu.SetActive(false);
		loadingPanel.SetActive(false);

		// Set directly because at start nothing has gone through the PlayerCash setter, which is
		// what refreshes this label.
		playerCashText.text = string.Format("{0:C0}", PlayerCash);

		// The three starter weapons are marked as owned on every start.
		PlayerPrefs.SetInt("Weapon:Knife", 1);
		PlayerPrefs.SetInt("Weapon:M1911", 1);
		PlayerPrefs.SetInt("Weapon:Shotgun", 1);

		// Grenades are set to 4 only when no count is saved yet, so bought grenades are not
		// overwritten.
		if (!PlayerPrefs.HasKey("Grenades"))
		{
			PlayerPrefs.SetInt("Grenades", 4);
		}

		AudioManager.SharedInstance.PlayMenuBGSound(0f);
	}

	#region Scene Loading Methods

	/// <summary>
	/// Starts SceneLoader, which keeps the loading panel up until the load finishes and then runs
	/// the optional callback.
	/// </summary>
	public void LoadSceneAsync(string sceneName, System.Action OnSceneLoaded = null)
	{
		StartCoroutine(SceneLoader(sceneName, OnSceneLoaded));
	}

	public void LoadSceneAsync(int sceneBuildIndex, System.Action OnSceneLoaded = null)
	{
		StartCoroutine(SceneLoader(sceneBuildIndex, OnSceneLoaded));
	}

	public void ShowLoadingPanel()
	{
		loadingPanel.SetActive(true);
	}

	public void HideLoadingPanel()
	{
		loadingPanel.SetActive(false);
	}

	#endregion

	#region Level Completion Methods

	public void ShowLevelFailed(int killcount, int reward)
	{
		// To prevent Further Calls. 
		if (!levelFailedMenu.activeSelf)
		{
			// Shows the doubling button again, since ScoreMultiply hides it after a doubling.
			goX2Button.SetActive(true);

			AudioManager.SharedInstance.PlayGameOverSound();

			// The reward is held, not paid: restart, main menu or next level adds it to cash.
			killReward = reward;
			Time.timeScale = 0f;
			levelFailedMenu.SetActive(true);
			goKillCount.text = "Enemies Down : " + killcount;
			goReward.text = "Reward : $" + reward;
            AdsManager.SharedInstance.ShowAds (Location.LevelFailed); 
		}
	}

	public void ShowLevelClear(int killcount, int reward)
	{
		// To prevent Further Calls. 
		if (!levelClearMenu.activeSelf)
		{
			gcX2Button.SetActive(true);

			AudioManager.SharedInstance.PlayGameCompleteSound();

			killReward = reward;
			Time.timeScale = 0f;
			levelClearMenu.SetActive(true);
			gcKillCount.text = "Enemies Down : " + killcount;
			gcReward.text = "Reward : $" + reward;

		// Counts finished levels. The level-clear ad is shown only when ShowRateUsAtLevel(2)
		// returns false.
		RateUs.SharedInstance.GamePlayNumber+=1;
		if(!RateUs.SharedInstance.ShowRateUsAtLevel(2))
			{
				AdsManager.SharedInstance.ShowAds (Location.LevelClear); 
			}

		}
	}

	#endregion

	#region Main Menu UI Methods

	public void OnNoAdsClicked()
	{
		IAPController.SharedInstance.PurchaseNonConsumableProduct(0);
	}

public void OnRestoreClicked()
	{
		IAPController.SharedInstance.RestorePurchases();
	}

	public void OnMainMenuPlayNextClicked()
    {

        AudioManager.SharedInstance.PlayButtonClickedSound();
        mainMenu.SetActive(false);
		userHeroSelectionMenu.SetActive(true);
		if (target[1] == null)
		{
			target[1] = GameObject.Find("Point01").transform;
		}

		// move 1 makes Update ease the camera to target[1] with a 40 degree field of view.
		move = 1;
        anim.SetTrigger("Cover");

    }

	public void OnMainMenuMoreGamesClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
                AdsManager.SharedInstance.ShowMoreGames ();
	}

	public void OnMainMenuEarnCashClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		// Replaces any earlier completion handler, so this video's reward goes into cash.
		AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
		{
			PlayerCash += reward;
		};
		AdsManager.SharedInstance.ShowRewardedVideo();
	}

	public void OnMainMenuRateUsClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		RateUs.SharedInstance.ShowRateUs(true);
	}

	public void OnMainMenuLikeUsClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();

		// The page opened depends on which account AdsManager reports.
		string link = string.Empty;
		switch (AdsManager.SharedInstance.AccountUsed)
		{
			case AccountTitle.CaldaTro:
				link = "https://www.facebook.com/samplepage1/";
				break;
			case AccountTitle.RaldeRen:
				link = "https://www.facebook.com/samplepage1/";
                break;
			case AccountTitle.IxveTia:
				link = "https://www.facebook.com/samplepage2/";
				break;
			case AccountTitle.SelleLin:
				link = "https://www.facebook.com/samplepage3/";
				break;
		}
		Application.OpenURL(link);
	}

	#endregion

	#region Level Menu UI Methods

	public void OnLevelsMenuNextClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		levelsMenu.SetActive(false);

		// Entering from the menus with no level picked starts the highest unlocked level; the
		// gameplay scene for the current mode loads next.
		if (CurrentSelectedLevel == 0)
		{
			CurrentSelectedLevel = UnlockedLevelNumber;
		}

		// Start the Game...
		LoadSceneAsync(2 + mode);
		AdsManager.SharedInstance.ShowBanner(0);
		gamePlayMenu.SetActive(true);
	}

	public void OnLevelsMenuBackClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();

		userHeroSelectionMenu.SetActive(true);
		levelsMenu.SetActive(false);

		if (target[1] == null)
		{
			target[1] = GameObject.Find("Point01").transform;
		}

		move = 1;

		AdsManager.SharedInstance.ShowAds (Location.Back); 
	}

	#endregion

	#region User Hero Selection UI Methods

	public void OnUserHeroSelectionNextClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		// move 2 matches neither camera case in Update, so the camera stays still while the mode
		// menu is open.
		move = 2;
		userHeroSelectionMenu.SetActive(false);
		modeSelectionMenu.SetActive(true);
    }

    public void OnUserHeroSelectionBackClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();

		mainMenu.SetActive(true);
		userHeroSelectionMenu.SetActive(false);
        anim.SetTrigger("NoCover");
		if (target[0] == null)
		{
			target[0] = GameObject.Find("Point00").transform;
		}

		// move 0 sends the camera back to target[0] with a 60 degree field of view.
		move = 0;

		AdsManager.SharedInstance.ShowAds (Location.Back); 
	}

	#endregion

	#region Mode Selection UI Methods

	public void OnModeSelectionNextClicked(int number)
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		// The mode must be set here, before the level list, because UnlockedLevelNumber and the
		// scene index both read it.
		mode = number;
		modeSelectionMenu.SetActive(false);
		levelsMenu.SetActive(true);
	}

	public void OnModeSelectionBackClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		userHeroSelectionMenu.SetActive(true);
		modeSelectionMenu.SetActive(false);
		if (target[1] == null)
		{
			target[1] = GameObject.Find("Point01").transform;
		}

		move = 1;

		AdsManager.SharedInstance.ShowAds(Location.Back);
	}

	#endregion

	#region Game Play UI Methods

	public void OnPauseGameClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		Time.timeScale = 0f;
		gamePausedMenu.SetActive(true);
		AdsManager.SharedInstance.ShowAds (Location.Paused); 
	}

	#endregion

	#region Game Pause UI Methods

	public void OnLevelRestartClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		// timeScale is set back to 1 before loading so the restarted level runs at normal speed.
		Time.timeScale = 1f;

		// Adds the held reward once and clears it, so it cannot be counted twice.
		PlayerCash += killReward;
		killReward = 0;
		Debug.Log("Cash ; " + PlayerCash);

		gamePausedMenu.SetActive(false);
		levelClearMenu.SetActive(false);
		levelFailedMenu.SetActive(false);

		AdsManager.SharedInstance.ShowBanner(0);
		
		LoadSceneAsync(2 + mode);
	}

	public void OnMainMenuClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		Time.timeScale = 1f;
		gamePausedMenu.SetActive(false);
		levelClearMenu.SetActive(false);
		levelFailedMenu.SetActive(false);
		gamePlayMenu.SetActive(false);
		mainMenu.SetActive(true);

		PlayerCash += killReward;
		killReward = 0;
		Debug.Log("Cash ; " + PlayerCash);

		AdsManager.SharedInstance.ShowAds (Location.MainMenu); 

		// Build index 1 is the menu scene.
		LoadSceneAsync(1); 
		AudioManager.SharedInstance.PlayMenuBGSound(0f);

		AdsManager.SharedInstance.HideBanner(0);
	}

	public void OnPauseMenuResumeClicked()
	{
		AudioManager.SharedInstance.PlayButtonClickedSound();
		Time.timeScale = 1f;
		gamePausedMenu.SetActive(false);
	}

	#endregion

	#region Level Clear UI Methods

	public void OnLevelClearPlayNextClicked()
	{
		Time.timeScale = 1f;
		AudioManager.SharedInstance.PlayButtonClickedSound();

		// Moves on one level but no further than numberOfLevels; with 10 levels, clearing level 10
		// replays level 10.
		if (CurrentSelectedLevel < numberOfLevels)
		{
			CurrentSelectedLevel += 1;
		}

		levelClearMenu.SetActive(false);

		PlayerCash += killReward;
		killReward = 0;
		Debug.Log("Cash ; " + PlayerCash);

		// Start the Game...
		LoadSceneAsync(2 + mode);

		AdsManager.SharedInstance.ShowBanner(0);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Coroutine: the panel shows, the coroutine waits for the AsyncOperation to finish, the panel
	/// hides, and then the callback runs in the new scene.
	/// </summary>
	IEnumerator SceneLoader(string sceneName, System.Action OnSceneLoaded)
	{
		ShowLoadingPanel();
		yield return SceneManager.LoadSceneAsync(sceneName);
		HideLoadingPanel();
		if (OnSceneLoaded != null)
		{
			OnSceneLoaded();
		}
	}

	/// <summary>
	/// Same steps as the name-based loader, using a build index.
	/// </summary>
	IEnumerator SceneLoader(int sceneBuildIndex, System.Action OnSceneLoaded)
	{
		ShowLoadingPanel();
		yield return SceneManager.LoadSceneAsync(sceneBuildIndex);
		HideLoadingPanel();
		if (OnSceneLoaded != null)
		{
			OnSceneLoaded();
		}
	}

	/// <summary>
	/// Editor context-menu helper that fills levelsParent with numberOfLevels copies of the prefab
	/// named 1 up to numberOfLevels, each at unit scale and zero local position.
	/// </summary>
	[ContextMenu("Init Levels")]
	void InitLevels()
	{
		for (int i = 0; i < numberOfLevels; i++)
		{
			GameObject obj = Instantiate(levelPrefab, levelsParent);
			obj.name = (i + 1).ToString();
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
		}
	}
	#endregion

public GameObject Notif;
/// <summary>
/// Indexed by move: slot 0 is the main menu camera point, slot 1 the hero selection point.
/// </summary>
public Transform[] target;
public int move;

	/// <summary>
	/// Each frame while move is 0 or 1, the main camera eases toward target[move] and its field of
	/// view toward 60 or 40 degrees, while facing the object tagged Player. Using Time.deltaTime as
	/// the lerp factor closes about that fraction of the remaining gap each frame, so at 60 fps
	/// roughly 1/60 per frame and the motion slows near the target; while timeScale is 0 the camera
	/// does not move.
	/// </summary>
	public void Update()
	{
      float fov = 60f;
		if (move == 1)
		{
		fov = 40f;
		}

		if (move == 0 || move == 1)
		{
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, target[move].position, Time.deltaTime * 1f);
			Camera.main.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fov, Time.deltaTime * 1f);
		}
	}



	/// <summary>
	/// After a rewarded video the held reward doubles; the video's own reward value is ignored. An
	/// active failed menu decides which button and label change, otherwise the clear menu's do. For
	/// example 150 becomes 300 and is added to cash later.
	/// </summary>
	public void ScoreMultiply()
	{
		AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
		{
			killReward = killReward * 2;
			if (levelFailedMenu.activeSelf) {
				goX2Button.SetActive(false);
				goReward.text = "Reward : $" + killReward;
			}
			else {
				gcX2Button.SetActive(false);
				gcReward.text = "Reward : $" + killReward;
			}				
		};
		AdsManager.SharedInstance.ShowRewardedVideo ();
	}

	/// <summary>
	/// Pack prices are fixed: 3 for 600, 5 for 900, 10 for 1500. Any other val, or too little cash,
	/// shows the not-enough-cash message. Cash is taken through PlayerCash so the label refreshes.
	/// </summary>
	public void BuyGrenades(int val)
	{
		if (val == 3 && PlayerCash >= 600)
		{
			PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades", 0) + 3);
			PlayerCash -= 600;

			Notif.transform.GetChild(0).GetComponent<Text>().text = "Purchase of 3 Grenades is Successful!";
			Notif.SetActive(true);
		}
		else if (val == 5 && PlayerCash >= 900)
		{
			PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades", 0) + 5);
			PlayerCash -= 900;

			Notif.transform.GetChild(0).GetComponent<Text>().text = "Purchase of 5 Grenades is Successful!";
			Notif.SetActive(true);
		}
		else if (val == 10 && PlayerCash >= 1500)
		{
			PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades", 0) + 10);
			PlayerCash -= 1500;

			Notif.transform.GetChild(0).GetComponent<Text>().text = "Purchase of 10 Grenades is Successful!";
			Notif.SetActive(true);
		}
		else
		{
			Notif.transform.GetChild(0).GetComponent<Text>().text = "You dont have enough cash to buy this deal!";
			Notif.SetActive(true);

		}

		// Cancelling first restarts the 4 second hide timer when buys come in quick succession.
		CancelInvoke("HideNotification");
		Invoke("HideNotification", 4f);
	}

	public void HideNotification()
	{
		Notif.SetActive(false);
	}
}
