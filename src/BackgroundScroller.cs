/*
 * Runs the side-scrolling backdrop. On Start it spawns three copies of each layer prefab edge to
 * edge from a pool. Each ScrollScreenPerTime call moves the layers one screen width left over the
 * given duration. Before the move, it recycles layer copies that have scrolled off, and it spawns
 * a random scenery prefab to the right of the lane. During the move it despawns scenery that has
 * passed the left border and shifts the rest. The splat generator scrolls in the same call. Needs
 * pools named "Pool" and "Bg Pool" and a main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Goodies.Singletons;
using PathologicalGames;

public class BackgroundScroller : SceneSingleton<BackgroundScroller>
{
	/// <summary>
	/// Number of copies per layer in a row; moveLayers jumps a copy forward by this many widths so
	/// the row stays contiguous.
	/// </summary>
	private const int LAYER_INSTANCE_COUNT = 3;
	
	[SerializeField]
	private List<BackgroundLayer> m_Layers;
	[Header("Object variations is array of prefabs that will be rolled with background and displayed around the character. Trees for examples")]
	[SerializeField]
	private List<GameObject> m_LeftObjectVariations;
	[SerializeField]
	private Transform m_VarationsLane;
	[SerializeField]
	private Transform m_BgLane;
	
	[SerializeField]
	private BackgroundSplatGenerator bgSplatGenerator;
	
	private Camera mainCamera;
	
	private List<GameObject> currentVariations;
	private List<BackgroundLayer> currentLayers;

	/// <summary>
	/// Order matters. Recycling runs before the shift so recycled copies move too. The new
	/// variation is added before its shift so it is the last list entry, which is sent to the lane
	/// rather than one screen left.
	/// </summary>
	public void ScrollScreenPerTime(float duration, AnimationCurve curve = null)
	{
		moveLayers();
		
		shiftToLeftLayaers(duration, curve);
		
		addVariation();

		shiftToLeftVarations(duration, curve);
		
		bgSplatGenerator.ScrollAndGenerate(duration, curve);
	}

	// Use this for initialization
	protected override void Awake()
	{
		mainCamera = Camera.main;
		
		currentVariations = new List<GameObject>();
		currentLayers = new List<BackgroundLayer>();
	}
	
	void Start()
	{
		addLayers();
	}
	
	private void ScrollBy(float offset)
	{
		Vector3 scroll = new Vector3(offset, 0, 0);
		for (int i = 0; i < currentLayers.Count; i++)
			currentLayers[i].ScrollBy(scroll);
	}
	
	/// <summary>
	/// Passes each frame the difference between successive curve values, so the steps add up to the
	/// final value; e.g. 0.3 then 0.5 gives steps of 0.3 and 0.2.
	/// </summary>
	private IEnumerator scrollingLogic(float duration, AnimationCurve curve)
	{
		float startOffset = 0f;
		float currentTime = 0;
		while (currentTime <= duration)
		{
			currentTime += Time.deltaTime;
			float normTime = currentTime / duration;
			if (curve != null)
				normTime = curve.Evaluate(normTime);
			ScrollBy(normTime - startOffset);
			yield return new WaitForEndOfFrame();
			startOffset = normTime;
		}
	}

	private void addVariation()
	{
		// Integer Random.Range excludes the maximum, so any index of the list can be chosen; an
		// empty list would throw.
		GameObject variant = m_LeftObjectVariations[Random.Range(0, m_LeftObjectVariations.Count)];
		Transform varationSpawn = PoolManager.Pools["Pool"].Spawn(variant, transform);
		currentVariations.Add(varationSpawn.gameObject);

		SpriteRenderer spriteRenderer = varationSpawn.GetComponent<SpriteRenderer>();
		Sprite sprite = spriteRenderer.sprite;
		
		Vector3 startPoint = m_VarationsLane.transform.position;
		// Starts it one full view width plus half the sprite's width to the right of the lane; the
		// later shift moves this newest entry back to the lane.
		startPoint.x = startPoint.x + (mainCamera.aspect * mainCamera.orthographicSize * 2) + sprite.bounds.extents.x;
		varationSpawn.position = startPoint;
	}

	private void addLayers()
	{
		foreach (BackgroundLayer layer in m_Layers)
		{
			for (int i = 0; i < LAYER_INSTANCE_COUNT; i++)
			{
				Transform layerSpawn = PoolManager.Pools["Bg Pool"].Spawn(layer.gameObject, transform);
				currentLayers.Add(layerSpawn.GetComponent<BackgroundLayer>());

				SpriteRenderer spriteRenderer = layerSpawn.GetComponent<SpriteRenderer>();
				Vector3 startPos = m_BgLane.transform.position;
				// Copy i starts i sprite widths right of the lane, e.g. width 10 gives x offsets
				// 0, 10 and 20.
				startPos.x = startPos.x + spriteRenderer.sprite.bounds.size.x * i;
				layerSpawn.position = startPos;            
			}
		}
	}

	private void moveLayers()
	{
		foreach(BackgroundLayer layer in currentLayers)
		{
			float width = layer.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
			if (layer.transform.position.x + width < 0)
			{
				Vector3 position = layer.transform.position;
				// Jumps the copy past the other copies, e.g. width 10 with three copies moves x =
				// -12 to 18.
				position.x = position.x + width * LAYER_INSTANCE_COUNT;
				layer.transform.position = position;
			}
		}
	}
    
	private void shiftToLeftLayaers(float duration, AnimationCurve animCurve)
	{
		for (int i = 0; i < currentLayers.Count; i++)
		{
			BackgroundLayer bg = currentLayers[i].GetComponent<BackgroundLayer>();
			if (bg == null) continue;
			
			// One visible screen width to the left; BackgroundLayer.ScrollBy further multiplies
			// this by the layer's relative speed.
			Vector3 endPoint = Vector3.left * mainCamera.aspect * mainCamera.orthographicSize * 2;
			StartCoroutine(bg.ScrollBy(endPoint, duration, animCurve));
		}
	}

	private void shiftToLeftVarations(float duration, AnimationCurve animCurve)
	{
		// Camera x minus a full view width, which is half a view width past the view's left edge.
		float leftBorderPosition = mainCamera.transform.position.x - mainCamera.orthographicSize * 2 * mainCamera.aspect;
		for (int i = 0; i < currentVariations.Count; i++)
        {
			BackgroundItem bg = currentVariations[i].GetComponent<BackgroundItem>();
			if (bg == null) continue;
            
			if (bg.transform.position.x < leftBorderPosition)
            {
                PoolManager.Pools["Pool"].Despawn(currentVariations[i].transform);
				// The entry is nulled, not removed, so indices stay valid during the loop;
				// RemoveAll drops the nulls afterwards.
				currentVariations[i] = null;
            }
			else if (i != currentVariations.Count - 1)
            {
				StartCoroutine(bg.MoveFromCurrentToPoint(currentVariations[i].transform.position + Vector3.left * mainCamera.aspect * mainCamera.orthographicSize * 2, duration, animCurve));
            }
            else
            {
				StartCoroutine(bg.MoveFromCurrentToPoint(m_VarationsLane.transform.position, duration, animCurve));
            }
        }
        currentVariations.RemoveAll((GameObject p) => { return p == null; });
    }
}
