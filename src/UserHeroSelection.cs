/*
 * Runs the hero selection screen: the children of the object tagged UserHeroesRepo are the hero
 * models, and only the one at selectedHero is active. Next and previous wrap around the list.
 * ShowSelectedHero updates the select and unlock buttons, price and stats text from
 * UserHeroController, and saves the index to UIManager.CurrentSelectedHero when that hero is
 * unlocked. Enabling the screen restores the saved hero and shows the model group; disabling hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserHeroSelection : MonoBehaviour
{
	[SerializeField]
	private GameObject unlockButton;
	[SerializeField]
	private Button selectButton;

	public Text firerate;
	public Text damage;
	public Text clipsize;
	public Text priceText;
	public Text gunName;

	private GameObject[] userHeroes;
	private int selectedHero;

	#region Unity Callbacks
	private void Awake()
	{
		InitHeroReferences();
	}

	private void OnEnable()
	{
		// Starts from the saved choice.
		selectedHero = UIManager.SharedInstance.CurrentSelectedHero;
		ShowSelectedHero();
		if (userHeroes[0] != null)
		{
			userHeroes[0].transform.parent.gameObject.SetActive(true);
		}

		// Points the canvas at the current main camera, which can change between scenes.
		transform.root.GetComponent<Canvas>().worldCamera = Camera.main;
	}

	private void OnDisable()
	{
		if (userHeroes[0] != null)
		{
			userHeroes[0].transform.parent.gameObject.SetActive(false);
		}
	}

	#endregion

	#region Public Methods

	public void OnNextHeroClicked()
	{
		// Past the last hero it wraps to 0; with 4 heroes, index 3 goes to 0.
		selectedHero += 1;
		if (selectedHero >= userHeroes.Length)
		{
			selectedHero = 0;
		}
		ShowSelectedHero();
	}

	public void OnPreviousHeroClicked()
	{
		selectedHero -= 1;
		if (selectedHero < 0)
		{
			selectedHero = userHeroes.Length - 1;
		}
		ShowSelectedHero();

		if (UserHeroController.SharedInstance.IsUserHeroUnlocked(selectedHero))
		{
			UIManager.SharedInstance.CurrentSelectedHero = selectedHero;
		}
	}

	public void OnHeroUnlockClicked()
	{
		HeroUnlockCriteria failedCriteria;
		// Only a cash failure opens a popup, offering a video that adds cash; the popup closes
		// only if ShowRewardedVideo returns true.
		if (!UserHeroController.SharedInstance.UnlockUserHero(selectedHero, out failedCriteria))
		{
			switch (failedCriteria)
			{
				case HeroUnlockCriteria.VirtualCurrency:
					GenericPopup.SharedInstance.Create("Out of Cash!", "You don't have enough cash to unlock it!\nGet Some free cash.",
						"Cancel", (GameObject popup) =>
						{
							Destroy(popup);
						},
						"Watch Video", (GameObject popup) =>
						{
							AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
							{
								UIManager.SharedInstance.PlayerCash += reward;
							};
							if (AdsManager.SharedInstance.ShowRewardedVideo())
							{
								Destroy(popup);
							}
						}, string.Empty, null);
					break;
				case HeroUnlockCriteria.LevelBased:
					print("Level Based Error Message!!!");
					break;
			}
		}
	}
	#endregion

	#region Private Methods

	void InitHeroReferences()
	{
		GameObject heroRepo = GameObject.FindGameObjectWithTag("UserHeroesRepo");
		if (heroRepo != null)
		{
			Transform repoTransform = heroRepo.transform;
			userHeroes = new GameObject[repoTransform.childCount];

			for (int i = 0; i < userHeroes.Length; i++)
			{
				userHeroes[i] = repoTransform.GetChild(i).gameObject;
			}
		}
	}

	public void ShowSelectedHero()
	{
		// The references are rebuilt when the first model is gone, since a destroyed Unity object
		// compares equal to null.
		if (userHeroes[0] == null)
		{
			InitHeroReferences();
		}
		Debug.Log("Heroes : " +userHeroes.Length);
		for (int i = 0; i < userHeroes.Length; i++)
		{
			if (selectedHero == i)
			{
				userHeroes[i].SetActive(true);
			}
			else
			{
				userHeroes[i].SetActive(false);
			}
		}

		// Buttons update only while move is 0 or more.
		if(UIManager.SharedInstance.move >= 0)
		{
		if (UserHeroController.SharedInstance.IsUserHeroUnlocked(selectedHero))
		{
			selectButton.interactable = true;
			unlockButton.SetActive(false);
		}
		else
		{
			selectButton.interactable = false;
			unlockButton.SetActive(true);

			UserHeroMetadata meta = UserHeroController.SharedInstance.GetUserUnlockMeta(selectedHero);
			// The price shown is always primaryUnlockValue, whatever the criterion.
			priceText.text = "$" + meta.primaryUnlockValue;
		}
		}

		if (UserHeroController.SharedInstance.IsUserHeroUnlocked(selectedHero))
		{
			UIManager.SharedInstance.CurrentSelectedHero = selectedHero;
		}

		// Stats come from the same index; a missing entry returns null.
		UserHeroStats stat =UserHeroController.SharedInstance.GetUserStats(selectedHero);
		clipsize.text = "" + stat.magSize;
		damage.text = "" + stat.damage;
		firerate.text ="" + stat.fireRate;
		gunName.text = stat.name;

	}

	#endregion
}
