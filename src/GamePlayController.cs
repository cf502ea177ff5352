using UnityEngine;

public class GamePlayController : MonoBehaviour
{
    private static GamePlayController _controller;

    public static GamePlayController SharedInstance
    {
        get
        {
            return _controller;
        }
    }

    public int killCount;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // This controller is not kept across scenes. A destroyed earlier instance compares equal
        // to null in Unity, so the next scene's controller takes over.
        if (_controller == null)
        {
            _controller = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        AudioManager.SharedInstance.PlayGamePlayBGSound();
    }

    /// <summary>
    /// Perform level win related work here. You can also show win screen here.
    /// </summary>
    public void OnGameWin()
    {
        Debug.Log("Level Cleared! Perform level clear related work here...");
        // The unlock advances only when the newest unlocked level is won; replaying an earlier
        // level unlocks nothing.
        if (UIManager.SharedInstance.CurrentSelectedLevel == UIManager.SharedInstance.UnlockedLevelNumber)
        {
            UIManager.SharedInstance.UnlockedLevelNumber += 1;
        }
        // Score is 50 per kill, e.g. 7 kills give 350.
        UIManager.SharedInstance.ShowLevelClear(killCount, killCount * 50);
    }

    /// <summary>
    /// Perform level lose related work here. You can also show lose screen here.
    /// </summary>
    public void OnGameLose()
    {
        Debug.Log("Level Failed! Perform level failed reated work here...");
        UIManager.SharedInstance.ShowLevelFailed(killCount, killCount * 50);
    }

    /// <summary>
    /// Adds the kill and win game if user has killed enough.
    /// </summary>
    public void AddKill()
    {
        killCount++;
        // Win target is level × 2 + 1 kills, e.g. level 3 needs 7. Equality fires only once, since
        // later kills pass the target. The Invoke name must match OnGameWin, which runs 3 seconds
        // later.
        if (killCount == UIManager.SharedInstance.CurrentSelectedLevel * 2 + 1)
        {
            // Game is complete, you won!
            Invoke("OnGameWin", 3.0f);
        }
    }
}
