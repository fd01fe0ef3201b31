using UnityEngine;

public class EscapeToScene : MonoBehaviour {
	public string sceneName = "main_menu";

	// Update is called once per frame
	void Update () {
		// GetKey is true every frame while the key is held, so the load can be requested more than
		// once.
		if (Input.GetKey(KeyCode.Escape))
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
