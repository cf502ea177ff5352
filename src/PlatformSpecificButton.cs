using UnityEngine;

/// <summary>
/// This class manages button that are specific to any platform such
/// as for IAP android and apple has different buttons.
/// </summary>
public class PlatformSpecificButton : MonoBehaviour
{
    // You cannot enable both android or apple. However, you can disable both.
    [SerializeField]
    private bool enableAndroid;

    [SerializeField]
    private bool enableApple = true;

    // This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        // Keep button active only if it is enabled for Android
        this.gameObject.SetActive(enableAndroid);
    }
}
