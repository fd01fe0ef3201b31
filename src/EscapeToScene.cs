using UnityEngine;

public class EscapeToScene : MonoBehaviour {
	public string sceneName = "main_menu";

	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only in the frame the key goes down, so the load is requested once.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GoToMainMenu ();
		}
	}

	public void GoToMainMenu()
	{
		SoundManager.PlayBtnClick ();
		Application.LoadLevel (sceneName);
	}
}
