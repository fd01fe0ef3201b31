/*
 * Moves this object up and down by one-finger touch drag, from its start height up to where
 * downPointThisPanel reaches downPointScreen.
 */
using UnityEngine;

public class ScrollPanel : MonoBehaviour {
	public Transform downPointThisPanel;
	public Transform downPointScreen;

	private Vector3 upPointScreen;

	void Start () {
		upPointScreen = transform.position;
	}
	
	void Update () 
	{
		Touch[] myTouches = Input.touches;
		if (myTouches.Length == 1) {
			if (myTouches [0].phase == TouchPhase.Moved) {

				// Touch delta is in screen pixels and is added unchanged to the world position.
				Vector2 delta = myTouches[0].deltaPosition;
				if (delta.y > 0) {
					if (downPointThisPanel.position.y + delta.y < downPointScreen.position.y) {
						transform.position += ( Vector3.up * delta.y);
					}
				} else {
					if (transform.position.y + delta.y > upPointScreen.y) {
						transform.position += ( Vector3.up * delta.y);
					}
				}
			}
		}
	}
}
