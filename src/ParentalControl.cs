using UnityEngine;
using UnityEngine.UI;
using System;

public class ParentalControl : MonoBehaviour {

	public Text text;
	public Text title;
	public Action nextStep;

	private int directionIndex;


	public void InitControl(string title){
		// Range with int bounds excludes the maximum, so directionIndex is 0 to 3 and matches the
		// four cases and the prompt text.
		directionIndex = UnityEngine.Random.Range (0, 4);

		string direction = string.Empty;

		switch (directionIndex) {
		case 0:
			direction = "left";
			break;
		case 1:
			direction = "up";
			break;
		case 2:
			direction = "right";
			break;
		case 3:
			direction = "down";
			break;
		}

		text.text = "Swipe <color=#FF9800FF>" + direction + "</color> with <color=#FF9800FF>two</color> fingers to continue";
		this.title.text = title;
	}

	void Start () {
	
	}

	void Update () {
		// In the editor, pressing the "q" key passes the check without a swipe; builds have no such way.
#if UNITY_EDITOR
		if (Input.GetKey ("q")) {
			nextStep ();
			gameObject.SetActive (false);
		}
#endif

		// Exactly two touches are needed, and both must be moving in the same frame.
		Touch[] myTouches = Input.touches;
		if (myTouches.Length == 2)
		{
			if (myTouches [0].phase == TouchPhase.Moved && myTouches [1].phase == TouchPhase.Moved) {
				bool swiped = false;
				switch (directionIndex) {
				case 0:
					// A swipe counts only when movement along the asked axis is more than twice
					// the cross-axis movement. Example: dx -10 with dy 4 passes for left (10 > 8);
					// dy 6 fails (10 < 12).
					if (-myTouches [0].deltaPosition.x > Mathf.Abs (myTouches [0].deltaPosition.y * 2)) {
						if (-myTouches [1].deltaPosition.x > Mathf.Abs (myTouches [1].deltaPosition.y * 2)) {
							swiped = true;
						}
					}
					break;
				case 1:
					if (myTouches [0].deltaPosition.y > Mathf.Abs (myTouches [0].deltaPosition.x * 2)) {
						if (myTouches [1].deltaPosition.y > Mathf.Abs (myTouches [1].deltaPosition.x * 2)) {
							swiped = true;
						}
					}
					break;
				case 2:
					if (myTouches [0].deltaPosition.x > Mathf.Abs (myTouches [0].deltaPosition.y * 2)) {
						if (myTouches [1].deltaPosition.x > Mathf.Abs (myTouches [1].deltaPosition.y * 2)) {
							swiped = true;
						}
					}
					break;
				case 3:
					if (-myTouches [0].deltaPosition.y > Mathf.Abs (myTouches [0].deltaPosition.x * 2)) {
						if (-myTouches [1].deltaPosition.y > Mathf.Abs (myTouches [1].deltaPosition.x * 2)) {
							swiped = true;
						}
					}
					break;
				}

				// The prompt hides itself after running nextStep, so the action cannot fire again
				// on later frames.
				if (swiped) {
					nextStep ();
					gameObject.SetActive (false);
				}
			}
		}
	}
}
