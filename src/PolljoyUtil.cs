/*
 * Connects the scene to the Polljoy poll service. Awake opens a session with the key from the
 * build settings, and Show requests a poll for an action tag. The class passes itself as the
 * delegate, so every poll event comes back to the PJ methods, which mostly just log it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolljoyUtil : MonoBehaviour, PolljoyDelegate {
	/// <summary>
	/// Static, so every instance shares it. It becomes true when any batch of polls arrives, and
	/// nothing in this class resets it.
	/// </summary>
	static bool isPollReadyToshow = false;
	private void Awake()
	{
		BuildSettings buildSetting = Resources.Load("BuildConfigAsset") as BuildSettings;
		// The session is started only when GamePropertyManager does not yet report Polljoy as
		// initialised.
		if(!GamePropertyManager.Instance.PolljoyInit)
			Polljoy.startSession(buildSetting.polljoy_key);
	}
	private void Start()
	{
		PJDebug.isDebug = true;
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void ResetPollProcess()
	{
		Polljoy.resetPollProcess();
	}

	public void Show(string actionTag)
	{
		Polljoy.AutoShowPoll = true;
		// Auto-show is turned on before the request. The user is always reported as non-paying,
		// with the time since install taken from PolljoyCore.
		Polljoy.getPoll(null, 0, Polljoy.Session, PolljoyCore.getTimeSinceInstall(), PJUserType.PJNonPayUser, actionTag, this);
	}

	public void PJPollNotAvailable (PJResponseStatus status)
	{
		Debug.Log ("PJPollNotAvailable " + status);
	}
	
	public void PJPollIsReady (List<PJPoll> polls)
	{
		Debug.Log ("PollIsReady");
		foreach (PJPoll poll in polls)
		{
			Debug.Log(poll.PollId);
		}
		isPollReadyToshow = true;
	}
	
	public void PJPollWillShow (PJPoll poll)
	{
		Debug.Log ("PollWillShow");
	}
	
	public void PJPollDidShow (PJPoll poll)
	{
		Debug.Log ("PollDidShow");
	}
	
	public void PJPollWillDismiss(PJPoll poll)
	{
		Debug.Log ("PollWillDismiss");
	}
	
	public void PJPollDidDismiss(PJPoll poll)
	{
		Debug.Log ("PollDidDismiss");
	}

	public void PJPollDidResponded (PJPoll poll)
	{
		Debug.Log ("PollDidResponded: "+poll.PollId);
		Debug.Log ("callbackresponse: "+poll.Response);
	}

	public void PJPollDidSkipped (PJPoll poll)
	{
		Debug.Log ("PollDidSkipped");
	}

	public bool PJShowCustomBackground (bool show)
	{
		return false;
	}
}
