using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class perform all the tasks related to level view i.e. UnlockedLevelNumber level is persisted at every scene load.
/// So if last reached level is 1 then level 1, 2 is interactable and rest are not.
/// </summary>
public class LevelView : MonoBehaviour
{
    [SerializeField]
    private Text levelNumberLabel;

    private int levelNumber;
    private Button button;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // The object's name must be the level number, e.g. "3". Anything else throws
        // FormatException.
        levelNumber = int.Parse(this.transform.name);
        button = GetComponent<Button>();
    }

    // This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        // Re-checked each time the view is enabled, so newly unlocked levels appear when the menu
        // is shown again. With UnlockedLevelNumber 3, levels 1 to 3 are playable and their labels
        // shown.
        if (levelNumber <= UIManager.SharedInstance.UnlockedLevelNumber)
        {
            button.interactable = true;
            levelNumberLabel.gameObject.SetActive(true);
        }
        else
        {
            button.interactable = false;
            levelNumberLabel.gameObject.SetActive(false);
        }
    }

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        levelNumberLabel.text = levelNumber.ToString();
    }

    /// <summary>
    /// Notifies when a level is selected
    /// </summary>
    public void OnLevelSelected()
    {
        AudioManager.SharedInstance.PlayLevelButtonSound();
        Debug.Log("Level: " + levelNumber + " is selected.");
        // Repeats the unlock check so a locked level never becomes the current one.
        if (UIManager.SharedInstance.UnlockedLevelNumber >= levelNumber)
        {
            UIManager.SharedInstance.CurrentSelectedLevel = levelNumber;
        }
    }
}
