using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollPanelHandler : MonoBehaviour, IDragHandler
{
	public Transform downPointThisPanel;
	public Transform downPointScreen;

	private Vector3 upPointScreen;

	void Start () {
		// The start position is the top limit for downward drags.
		upPointScreen = transform.position;
	}

	public void OnDrag(PointerEventData eventData) {
		// The screen-space delta goes through ScreenToWorldPoint, as a point rather than a
		// direction, minus the converted zero; a null press camera on the event fails here.
		Vector3 delta = eventData.pressEventCamera.ScreenToWorldPoint(eventData.delta) - eventData.pressEventCamera.ScreenToWorldPoint(Vector3.zero);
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
