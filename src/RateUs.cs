using StarterPack;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This class is responsible to show RateUs Feedback after
/// desired level to ask user to rate your game and app.
/// </summary>
public class RateUs : MonoBehaviour
{

    /// <summary>
    /// Hidden in the Inspector and set from code. It is compared with the level given to
    /// ShowRateUsAtLevel.
    /// </summary>
    [HideInInspector]
    public int GamePlayNumber;

    [SerializeField]
    private GameObject popup;

    [SerializeField]
    private RectTransform bg;

    [SerializeField]
    private GameObject cancelButton;

    [SerializeField]
    private GameObject rateButton;

    [SerializeField]
    private GameObject[] filledStars;

    [SerializeField]
    private InputField feebackText;

    /// <summary>
    /// Stays 0 until a rating is chosen; the rate button is hidden until then.
    /// </summary>
    private int starsRated;
    private static RateUs _instance;

    public static RateUs SharedInstance
    {
        get
        {
            return _instance;
        }
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // This function is called when the behaviour becomes disabled or inactive.
    void OnDisable()
    {
        // Stops a pending EnableCancel from running after this component is disabled.
        CancelInvoke("EnableCancel");
    }

    /// <summary>
    /// Shows the rate us feedback at specified level if not shown in the past.
    /// </summary>
    /// <returns><c>true</c> if ratings are shown, otherwise <c>false</c>.</returns>
    /// <param name="levelNumber">Level number at which ratings to be shown.</param>
    public bool ShowRateUsAtLevel(int levelNumber)
    {
        // "isRated" becomes 1 after Rate or No Thanks, and then this never shows the popup again.
        // Later leaves the flag unset.
        if (GamePlayNumber == levelNumber && PlayerPrefs.GetInt("isRated", 0) == 0)
        {
            ShowRateUs();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Surfaces the rate us feedback form.
    /// </summary>
    /// <param name="showForced">If set to <c>true</c> show forced.</param>
    public void ShowRateUs(bool showForced = false)
    {
        // Resets to the unrated state: no stars, no feedback field, short background, rate and
        // cancel hidden.
        cancelButton.SetActive(false);
        rateButton.SetActive(false);

        for (int i = 0; i < filledStars.Length; i++)
        {
            filledStars[i].SetActive(false);
        }
        feebackText.text = string.Empty;
        feebackText.gameObject.SetActive(false);
        // 300 high without the feedback field and 409 with it, giving the input 109 more.
        bg.sizeDelta = new Vector2(687f, 300f);
        popup.SetActive(true);

        // Enable cancel button after 1.5 sec
        Invoke("EnableCancel", 1.5f);
    }

    // Enables the cancel button. This function is called after specified number of seconds to enable cancel button.
    private void EnableCancel()
    {
        // Runs 1.5 seconds after ShowRateUs. Choosing a rating shows the button sooner.
        cancelButton.SetActive(true);
    }

    /// <summary>
    /// Called when user selects number of stars.
    /// </summary>
    /// <param name="starCount">Star count.</param>
    public void OnRatingSelected(int starCount)
    {
        rateButton.SetActive(true);
        cancelButton.SetActive(true);
        starsRated = starCount;
        // Three stars or fewer asks for written feedback; four or more sends the player to the
        // store.
        if (starsRated <= 3)
        {
            feebackText.gameObject.SetActive(true);
            EventSystem.current.SetSelectedGameObject(feebackText.gameObject);
            bg.sizeDelta = new Vector2(687f, 409f);
            rateButton.GetComponentInChildren<Text>().text = "Feedback";
        }
        else
        {
            feebackText.gameObject.SetActive(false);
            bg.sizeDelta = new Vector2(687f, 300f);
            rateButton.GetComponentInChildren<Text>().text = "Rate";
        }
        for (int i = 0; i < filledStars.Length; i++)
        {
            // Fills the first starCount stars, e.g. 2 lights indices 0 and 1.
            if (i < starsRated)
            {
                filledStars[i].SetActive(true);
            }
            else
            {
                filledStars[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Invoked when user clicks Later from Ratings popup.
    /// </summary>
    public void OnLaterClicked()
    {
        popup.SetActive(false);
    }

    /// <summary>
    /// Invoked when user clicks No Thanks from Rate us popup.
    /// </summary>
    public void OnCancelClicked()
    {
        popup.SetActive(false);
        PlayerPrefs.SetInt("isRated", 1);
    }

    /// <summary>
    /// Invoked when user clicks Rate button. If number of stars selected is 3 or less it asks for feedback else it provides an option to
    /// do ratings on app on respective store.
    /// </summary>
    public void OnRateClicked()
    {
        if (starsRated <= 3)
        {
            string subject = MyEscapeURL("Feedback - " + Application.productName);
            string body = MyEscapeURL("Review: " + starsRated + " Stars\r\n\r\n" + feebackText.text + "\r\n\r\n");
            // Opens the device mail app addressed to the configured support email.
            Application.OpenURL("mailto:" + Configuration.SharedInstance.SupportEmail + "?subject=" + subject + "&body=" + body);
        }
        else
        {
            Application.OpenURL("market://details?id=" + Configuration.SharedInstance.AndroidAppID);
        }
        popup.SetActive(false);
        PlayerPrefs.SetInt("isRated", 1);
    }

    // This method fixes URL for emailing.
    private string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which mail clients show literally in mailto links. A
        // literal '+' is already encoded as %2B, so only spaces become %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
