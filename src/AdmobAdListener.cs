/*
 * Logs ad events raised by AdmobAdAgent while debug is on, and keeps interstitials coming by
 * asking AdManager for the next one. A new request goes out as soon as an interstitial is
 * dismissed, or 60 seconds after one fails to load. Awake runs before OnEnable, so
 * AdmobAdAgent.RetainGameObject and AdmobAd.Instance are called before any handler is attached.
 * Handlers are attached in OnEnable and removed in matching pairs in OnDisable.
 */
using System.Collections;
using UnityEngine;

public class AdmobAdListener : MonoBehaviour
{
	public bool debug = true;
	/// <summary>
	/// Static, so a single flag is shared by every AdmobAdListener; Awake passes it by reference,
	/// so the call can read it and change it.
	/// </summary>
	static bool _instanceFound = false;

	void Awake ()
	{
		AdmobAdAgent.RetainGameObject (ref _instanceFound, this.gameObject, null);
		AdmobAd.Instance ();
	}

	/// <summary>
	/// Every += here has a matching -= in OnDisable; the events are static, so a handler left
	/// attached would keep this object reachable after it is gone.
	/// </summary>
	void OnEnable ()
	{
		// BANNER
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;

		// INTERSTITIAL
		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;

		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}

	void OnDisable ()
	{
		// BANNER
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;

		// INTERSTITIAL
		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;

		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
	}
		
	void OnReceiveAd ()
	{
		// Bannner...
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnReceiveAd() Fired.");
	}

	/// <summary>
	/// Banner failures are only logged; unlike interstitial failures, they do not start a retry.
	/// </summary>
	void OnFailedToReceiveAd (string err)
	{
		// Bannner...
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnFailedToReceiveAd() Fired. Error: " + err);
	}

	void OnPresentScreen ()
	{
		// Bannner...
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnPresentScreen() Fired.");
	}

	void OnDismissScreen ()
	{
		// Bannner...
		if (debug)
		{
			Debug.Log (GetType ().ToString () + " - OnDismissScreen() Fired.");
		}
	}

	void OnLeaveApplication ()
	{
		// Bannner...
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnLeaveApplication() Fired.");
	}

	void OnReceiveAdInterstitial ()
	{
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnReceiveAdInterstitial() Fired.");
	}

	void OnFailedToReceiveAdInterstitial (string err)
	{
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);

		// After a failed interstitial load, this waits 60 seconds before the next request instead
		// of retrying at once. The coroutine stops if this GameObject is deactivated or destroyed
		// during the wait, and then no request is made.
		StartCoroutine (requestNextInterstital (60));
	}

	private IEnumerator requestNextInterstital(float timeout) {
		// Logged as a warning whatever the debug flag says.
		Debug.LogWarning ("Interstital was failed, so we request next in " + timeout + " seconds");
		// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the wait does not end.
		yield return new WaitForSeconds (timeout);
		AdManager.Instance.RequestNextInterstital ();
	}

	void OnPresentScreenInterstitial ()
	{
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnPresentScreenInterstitial() Fired.");
	}

	void OnDismissScreenInterstitial ()
	{
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnDismissScreenInterstitial() Fired.");

		// The request is made at once, so a new interstitial starts loading as soon as the last
		// one closes.
		AdManager.Instance.RequestNextInterstital ();
	}

	void OnLeaveApplicationInterstitial ()
	{
		if (debug)
			Debug.Log (GetType ().ToString () + " - OnLeaveApplicationInterstitial() Fired.");
	}

	void OnAdShown()
	{
		if (debug)
			Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
	}
	
	void OnAdHidden()
	{
		if (debug)
			Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
	}
}
