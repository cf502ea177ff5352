using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Places in the game flow where an interstitial ad is asked for.
/// </summary>
public enum Location
{
	MainMenu,
	Back,
	Paused,
	LevelClear,
	LevelFailed
}

/// <summary>
/// Singleton that shows Unity Ads interstitials, rewarded videos and banners, and opens the store
/// page of the account in use. Once ads are removed by purchase, interstitials and banners stay off;
/// rewarded videos stay, since the player asks for them.
/// </summary>
public class AdsManager : MonoBehaviour
{
	[SerializeField]
	private AccountTitle accountUsed;
	[SerializeField]
	private string unityAdsGameId;
	[SerializeField]
	private int rewardedVideoCash;

	/// <summary>
	/// Called with the cash reward when a rewarded video finishes.
	/// </summary>
	public Action<int> OnRewardedVideoCompleted;

	static AdsManager _instance;
	public static AdsManager SharedInstance
	{
		get
		{
			return _instance;
		}
	}

	public AccountTitle AccountUsed
	{
		get
		{
			return accountUsed;
		}
	}

	bool AreAdsEnabled
	{
		get
		{
			return PlayerPrefs.GetInt("_adsDisabled", 0) == 0;
		}
	}

	private void Awake()
	{
		// Singleton...
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	private void Start()
	{
		Advertisement.Initialize(unityAdsGameId);
	}

	public void ShowAds(Location location)
	{
		if (AreAdsEnabled && Advertisement.IsReady("video"))
		{
			Debug.Log("Interstitial at " + location);
			Advertisement.Show("video", null);
		}
	}

	/// <summary>
	/// Returns true when the video is shown; OnRewardedVideoCompleted gets the reward when it finishes.
	/// </summary>
	public bool ShowRewardedVideo()
	{
		if (!Advertisement.IsReady("rewardedVideo"))
		{
			return false;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = OnRewardedVideoResult;
		Advertisement.Show("rewardedVideo", options);
		return true;
	}

	public void ShowBanner(int position)
	{
		if (AreAdsEnabled)
		{
			Advertisement.Banner.Show("banner");
		}
	}

	public void HideBanner(int position)
	{
		if (AreAdsEnabled)
		{
			Advertisement.Banner.Hide();
		}
	}

	/// <summary>
	/// Turns interstitials and banners off for good; the saved key holds after a restart.
	/// </summary>
	public void DisableAllAds()
	{
		PlayerPrefs.SetInt("_adsDisabled", 1);
		Advertisement.Banner.Hide();
	}

	public void ShowMoreGames()
	{
		Application.OpenURL("market://search?q=pub:" + accountUsed);
	}

	void OnRewardedVideoResult(ShowResult result)
	{
		if (result == ShowResult.Finished && OnRewardedVideoCompleted != null)
		{
			OnRewardedVideoCompleted(rewardedVideoCash);
		}
	}
}
