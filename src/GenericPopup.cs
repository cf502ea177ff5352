using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that builds popups from its prefab: child 0 the title, child 1 the message, children 2
/// to 4 buttons with a label. The popup stays until a button's action destroys it.
/// </summary>
public class GenericPopup : MonoBehaviour
{
	[SerializeField]
	private GameObject popupPrefab;

	static GenericPopup _instance;
	public static GenericPopup SharedInstance
	{
		get
		{
			return _instance;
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

	/// <summary>
	/// Creates the popup under this object. A button with empty text is hidden; a click calls that
	/// button's action with the popup.
	/// </summary>
	public GameObject Create(string title, string message,
		string firstButtonText, Action<GameObject> onFirstButtonClicked,
		string secondButtonText, Action<GameObject> onSecondButtonClicked,
		string thirdButtonText, Action<GameObject> onThirdButtonClicked)
	{
		GameObject popup = Instantiate(popupPrefab, transform);
		popup.transform.GetChild(0).GetComponent<Text>().text = title;
		popup.transform.GetChild(1).GetComponent<Text>().text = message;
		SetButton(popup, 2, firstButtonText, onFirstButtonClicked);
		SetButton(popup, 3, secondButtonText, onSecondButtonClicked);
		SetButton(popup, 4, thirdButtonText, onThirdButtonClicked);
		return popup;
	}

	void SetButton(GameObject popup, int childIndex, string text, Action<GameObject> onClicked)
	{
		GameObject button = popup.transform.GetChild(childIndex).gameObject;
		button.GetComponentInChildren<Text>().text = text;
		button.GetComponent<Button>().onClick.AddListener(() =>
		{
			if (onClicked != null)
			{
				onClicked(popup);
			}
		});
		button.SetActive(!string.IsNullOrEmpty(text));
	}
}
