/*
 * Shows and hides an exit prompt by switching every listed Image and GameObject on or off
 * together. It raises OnExitDialogShown when the prompt appears, and on confirmation it schedules
 * local notifications before quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ExitDialog : MonoBehaviour
{
    public System.Action OnExitDialogShown;

    [SerializeField]
    private Image[] imagesRef;

    [SerializeField]
    private GameObject[] gameObjectsRef;

    [SerializeField]
    private List<GameObject> adsGameObjects;

    private void Start()
    {
    }

    public void ToggleExitDialog()
    {
        // The first image's enabled state stands for whether the dialog is visible, so imagesRef
        // needs at least one entry.
        if (imagesRef[0].enabled)
        {
            HideExitDialog();
        }
        else
        {
            ShowExitDialog();
        }
    }

    public void ShowExitDialog()
    {
        for (int i = 0; i < imagesRef.Length; i++)
        {
            imagesRef[i].enabled = true;
        }

        for (int i = 0; i < gameObjectsRef.Length; i++)
        {
            gameObjectsRef[i].SetActive(true);
        }

        if (OnExitDialogShown != null)
        {
            OnExitDialogShown();
        }
    }

    private void HideExitDialog()
    {
        for (int i = 0; i < imagesRef.Length; i++)
        {
            imagesRef[i].enabled = false;
        }

        for (int i = 0; i < gameObjectsRef.Length; i++)
        {
            gameObjectsRef[i].SetActive(false);
        }
    }

    public void OnYesClicked()
    {
        // Passing true runs LocalNotificationManager's background path, which schedules the
        // configured notifications when they are enabled, before the app quits.
        LocalNotifications.LocalNotificationManager.SharedInstance.OnApplicationPause(true);
        Application.Quit();
    }

    public void OnNoClicked()
    {
        HideExitDialog();
    }

    public void OnMoreGamesClicked()
    {
        AdsManager.SharedInstance.ShowMoreGames();
    }
}
