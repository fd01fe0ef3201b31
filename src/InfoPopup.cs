using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box with a title, a message and one button that closes it.
/// </summary>
public class InfoPopup : MonoBehaviour
{
	public Text titleText;
	public Text messageText;
	public Text buttonText;

	public void Show(string title, string message, string button)
	{
		titleText.text = title;
		messageText.text = message;
		buttonText.text = button;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Called by the popup's button.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
