/*
 * Scrolls one background sprite in two ways: by shifting its material's texture offset, kept
 * within -1..1 on each axis, and by a coroutine that slides the transform. The relative texture
 * step is scaled by this layer's speed and by how many sprite widths fit in the camera view. The
 * coroutine moves the transform by the layer speed alone.
 */
using UnityEngine;
using System.Collections;

public class BackgroundLayer : MonoBehaviour
{
	[SerializeField]
	private float m_RelativeSpeed = 1;
	private SpriteRenderer sRenderer;
	private Vector3 currentScroll;
	private Sprite sprite;
	private Camera camRef;
	private float aspectKoeff;
	
	void Awake()
	{
		sRenderer = GetComponent<SpriteRenderer>();
		sprite = sRenderer.sprite;
		camRef = Camera.main;
		currentScroll = Vector2.zero;
		// Visible world width divided by sprite width; e.g. a 16-unit view over an 8-unit sprite
		// gives 2. Requires Camera.main and a sprite at Awake.
		aspectKoeff = (camRef.aspect * camRef.orthographicSize * 2) / (sprite.bounds.extents.x * 2);
	}
	
	public void ScrollBy(Vector3 offset)
	{
		
		currentScroll += offset * m_RelativeSpeed * aspectKoeff;
		// Brings each axis back into -1..1 in whole steps, e.g. x = 2.3 becomes 1.3, then 0.3.
		while (currentScroll.x > 1)
			currentScroll.x--;
		while (currentScroll.x < -1)
			currentScroll.x++;
		while (currentScroll.y > 1)
			currentScroll.y--;
		while (currentScroll.y < -1)
			currentScroll.y++;
		updateMaterial();
	}
	
	public void ScrollAbsolute(Vector3 offset)
	{
		// Unlike the relative overload, this offset is not multiplied by aspectKoeff.
		currentScroll = offset * m_RelativeSpeed;

		while (currentScroll.x > 1)
			currentScroll.x--;
		while (currentScroll.x < -1)
			currentScroll.x++;
		while (currentScroll.y > 1)
			currentScroll.y--;
		while (currentScroll.y < -1)
			currentScroll.y++;
		updateMaterial();        
	}
	
	private void updateMaterial()
	{
		// Reading Renderer.material gives this renderer its own material instance, so each layer
		// keeps its own offset.
		sRenderer.material.mainTextureOffset = currentScroll;
	}
	
	public IEnumerator ScrollBy(Vector3 offset, float time, AnimationCurve animCurve = null)
	{
		// The destination is fixed from the position at call time, so the move always covers
		// offset times speed.
		Vector3 destPoint = this.transform.position + offset * m_RelativeSpeed;
		if (time <= 0)
		{
			this.transform.position = destPoint;
			yield break;
		}
		Vector3 startPoint = this.transform.position;
		float currentTime = 0;
		while (currentTime <= time)
		{
			currentTime += Time.deltaTime;
			float normTime = currentTime / time;
			if (animCurve != null)
				normTime = animCurve.Evaluate(normTime);
			Vector3 newPos = Vector3.Lerp(startPoint, destPoint, normTime);
			this.transform.position = newPos;
			yield return new WaitForEndOfFrame();
		}
	}
}
