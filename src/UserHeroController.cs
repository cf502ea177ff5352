/*
 * Holds each hero's stats and unlock rules in serialized arrays and decides whether a hero is
 * unlocked, using an inspector lock flag together with a saved PlayerPrefs flag. An unlock attempt
 * spends cash through UIManager.PlayerCash, starts an in-app purchase, or checks UIManager's
 * unlocked level number, depending on the hero's criterion. A successful unlock saves the flag and
 * refreshes any UserHeroSelection in the scene. Only the first instance survives scene loads.
 */
using UnityEngine;

public enum HeroUnlockCriteria
{
	VirtualCurrency,IAP,Both,LevelBased
}

[System.Serializable]
public class UserHeroMetadata
{
	/// <summary>
	/// False opens the hero from the start, whatever PlayerPrefs holds.
	/// </summary>
	public bool isLocked;
	public HeroUnlockCriteria unlockCriteria;
	/// <summary>
	/// Cash price, purchase product index or required level number, depending on unlockCriteria;
	/// Both uses secondaryUnlockValue as the product index when cash is short.
	/// </summary>
	public int primaryUnlockValue;
	public int secondaryUnlockValue;
}

public class UserHeroController : MonoBehaviour
{
	[SerializeField]
	private UserHeroStats[] userStats;
	[SerializeField]
	private UserHeroMetadata[] userHeroUnlockMeta;

	static UserHeroController _controller;
	public static UserHeroController SharedInstance
	{
		get
		{
			return _controller;
		}
	}

	private void Awake()
	{
		// Singleton...
		if (_controller == null)
		{
			_controller = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	public UserHeroStats GetUserStats(int index)
	{
		// Any index outside the array returns null.
		if (index >= 0 && index < userStats.Length)
		{
			return userStats[index];
		}
		return null;
	}

	public UserHeroMetadata GetUserUnlockMeta(int index)
	{
		if (index >= 0 && index < userHeroUnlockMeta.Length)
		{
			return userHeroUnlockMeta[index];
		}
		return null;
	}

	public bool IsUserHeroUnlocked(int index)
	{
		// -1 always counts as unlocked.
		if (index == -1)
		{
			return true;
		}

		if (index >= 0 && index < userHeroUnlockMeta.Length)
		{
			return userHeroUnlockMeta[index].isLocked == false || PlayerPrefs.GetInt("_isHeroUnlocked" + index, 0) == 1;
		}
		return false;
	}
	
	public int GetUnlockedHeroCount()
	{
		int count = 0;
		for (int i = 0; i < userHeroUnlockMeta.Length; i++)
		{
			if (IsUserHeroUnlocked(i))
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Returns true only when this call unlocks the hero. For IAP the purchase is only started and
	/// false is returned, so the unlock has to come through OnUserHeroUnlockedSuccessfully later.
	/// failedCriteria is the hero's criterion, or Both for a bad index or a hero already unlocked.
	/// Under Both, a 500 price with 400 cash starts the purchase instead.
	/// </summary>
	public bool UnlockUserHero(int index, out HeroUnlockCriteria failedCriteria)
	{
		if (index >= 0 && index < userHeroUnlockMeta.Length)
		{
			UserHeroMetadata metadata = userHeroUnlockMeta[index];
			if (metadata.isLocked == true && IsUserHeroUnlocked(index) == false)
			{
				failedCriteria = metadata.unlockCriteria;
				switch (metadata.unlockCriteria)
				{
					case HeroUnlockCriteria.VirtualCurrency:
						if (metadata.primaryUnlockValue <= UIManager.SharedInstance.PlayerCash)
						{
							UIManager.SharedInstance.PlayerCash -= metadata.primaryUnlockValue;
							OnUserHeroUnlockedSuccessfully(index);
							return true;
						}
						return false;

					case HeroUnlockCriteria.IAP:
						IAPController.SharedInstance.PurchaseNonConsumableProduct(metadata.primaryUnlockValue);
						return false;

					case HeroUnlockCriteria.Both:
						if (metadata.primaryUnlockValue <= UIManager.SharedInstance.PlayerCash)
						{
							UIManager.SharedInstance.PlayerCash -= metadata.primaryUnlockValue;
							OnUserHeroUnlockedSuccessfully(index);
							return true;
						}
						IAPController.SharedInstance.PurchaseNonConsumableProduct(metadata.secondaryUnlockValue);
						return false;

					case HeroUnlockCriteria.LevelBased:
						if (metadata.primaryUnlockValue <= UIManager.SharedInstance.UnlockedLevelNumber)
						{
							OnUserHeroUnlockedSuccessfully(index);
							return true;
						}
						return false;
				}
			}
		}
		failedCriteria = HeroUnlockCriteria.Both;
		return false;
	}

	public void OnUserHeroUnlockedSuccessfully(int index)
	{
		if (index >= 0 && index < userHeroUnlockMeta.Length)
		{
			// The saved flag is what IsUserHeroUnlocked checks for heroes marked locked.
			PlayerPrefs.SetInt("_isHeroUnlocked" + index, 1);
			// Refreshes an open selection view so its buttons show the new state.
			UserHeroSelection heroSelection = FindObjectOfType<UserHeroSelection>();
			if (heroSelection != null)
			{
				heroSelection.ShowSelectedHero();
			}
		}
	}
}
