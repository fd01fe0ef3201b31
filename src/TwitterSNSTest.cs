/*
 * A test screen of IMGUI buttons that exercise the TwitterSNS singleton: posting text, a link, a
 * screenshot or a downloaded image, following a user, logging in and out, and logging the login
 * state. Escape quits the app.
 */
using UnityEngine;
using System;
using System.Collections;


public class TwitterSNSTest:MonoBehaviour{
	
	
	/// <summary>
	/// Three buttons share the smaller screen dimension after four 10-pixel margins. For example, a
	/// smaller side of 1080 gives (1080 - 40) / 3 ≈ 346.7 pixels. The value is read once, when the
	/// component is created.
	/// </summary>
	float _buttonWidth			= (Mathf.Min(Screen.height, Screen.width) - 40) / 3;
	float _buttonHeight			= 60;
	
	void OnGUI(){
		if(GUI.Button(new Rect(10,10, _buttonWidth,_buttonHeight),"Post Message\n(Without Link)")){
			// A random value in the text makes each post differ from the one before.
			TwitterSNS.Instance().PostMessage("This is a test message. (TEST MSGID: " + UnityEngine.Random.value + ")");
		}
		
		if(GUI.Button(new Rect(20+_buttonWidth,10, _buttonWidth,_buttonHeight),"Post Message\n(With Link)")){
			TwitterSNS.Instance().PostMessage("Cool unity3d plugins here. (TEST MSGID: " + UnityEngine.Random.value + ")", "http://www.welsavo.com");
		}
		
		if(GUI.Button(new Rect(30+_buttonWidth*2,10, _buttonWidth,_buttonHeight),"Post ScreenShot")){
			TwitterSNS.Instance().PostScreenShot("ScreenShot Description");
			
		}
		
		if(GUI.Button(new Rect(10,80, _buttonWidth,_buttonHeight),"Post Image")){
			
			// The download runs as a coroutine, so OnGUI does not wait for it.
			StartCoroutine(LoadImageFromWeb("http://www.welsavo.com/img/welsavo-app-icon.png"));
			
		}
		
		if(GUI.Button(new Rect(20+_buttonWidth,80, _buttonWidth,_buttonHeight),"Follow User")){
			TwitterSNS.Instance().FollowUser("welsavo");
		}
		
		if(GUI.Button(new Rect(30+_buttonWidth*2,80, _buttonWidth,_buttonHeight),"Login")){	
			TwitterSNS.Instance().Login();
			
		}
		
		if(GUI.Button(new Rect(10,150, _buttonWidth,_buttonHeight),"Logout")){	
			TwitterSNS.Instance().Logout();
		}
		
		if(GUI.Button(new Rect(20+_buttonWidth,150, _buttonWidth,_buttonHeight),"Is User Logged In?")){
			Debug.Log("TwitterSNS.Instance().IsUserLoggedIn(): " + TwitterSNS.Instance().IsUserLoggedIn());
		}
	}
	
	void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
	
	/// <summary>
	/// The image is posted only after the download finishes; a failed download is reported and posts
	/// nothing.
	/// </summary>
	IEnumerator LoadImageFromWeb(string url) {
		using (WWW www = new WWW(url)) {
			yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogError("Image download failed: " + www.error);
				yield break;
			}
			byte[] imgBytes = www.bytes;
			
			TwitterSNS.Instance().PostImage(imgBytes, "Image description");
		}
	}
}
