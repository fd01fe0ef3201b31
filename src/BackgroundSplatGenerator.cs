/*
 * Lays randomly placed, pooled splat sprites across the background and scrolls them left one
 * screen width per call. Start aligns the random area with the left screen edge and fills the
 * first screen. Each ScrollAndGenerate call spawns a row covering the next screen to the right,
 * then moves every tracked splat left by coroutine. Splats already more than one screen left of
 * the camera go back to the "Splats Pool" instead. currentSplats tracks every spawned splat until
 * it is despawned.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class BackgroundSplatGenerator : MonoBehaviour
{
	[SerializeField] private Rect generateAreaBase;
	[SerializeField] private Rect generateAreaRand;
	[SerializeField] private List<GameObject> splatsPrefab;
	[SerializeField] private Transform 		m_SplatsLane;

	private List<GameObject> currentSplats;
	private Camera mainCamera;

	void Awake()	
	{
		mainCamera = Camera.main;
		currentSplats = new List<GameObject> ();
	}

	void Start()
	{
		AdjustStartAreaRandPosition ();
		addSplat (true);
	}

	private void AdjustStartAreaRandPosition()
	{
		// The rect positions are zeroed, so only their sizes are used. With orthographic size 5,
		// aspect 1.6 and a random-area width of 2, the object moves to x -7, so the first splats
		// land between -8 and -6.
		generateAreaRand.x = 0;
		generateAreaRand.y = 0;

		generateAreaBase.x = 0;
		generateAreaBase.y = 0;

		float offset = -mainCamera.orthographicSize * mainCamera.aspect + generateAreaRand.width / 2;
		transform.position = new Vector3 (offset, transform.position.y, transform.position.z);
	}

	void Update()
	{
	}

	public void ScrollAndGenerate(float time, AnimationCurve animCurve = null)
	{
		addSplat ();
		shiftToLeftSplats (time, animCurve);

	}

	private void addSplat(bool isOnStart = false)
	{
		float cameraWidth; 
		float offsetX, offsetY;

		if (isOnStart) 
		{
			// Both limits are measured from world x 0. At start the limit is one half-width (the
			// right screen edge when the camera is at x 0). Later the limit is three half-widths,
			// and each x gets a full screen width added, so the new splats fall in the next
			// screen.
			cameraWidth = mainCamera.orthographicSize * mainCamera.aspect * 2 - mainCamera.orthographicSize * mainCamera.aspect;
		} 
		else 
		{
			cameraWidth = mainCamera.orthographicSize * mainCamera.aspect * 4 - mainCamera.orthographicSize * mainCamera.aspect;
		}

		int i = 0;
		while (true) 
		{
			// Each splat steps one base-area width further right, then gets a random jitter within
			// the random area.
			float xBaseOffset = i * generateAreaBase.width;

			Vector3 spawnPoint = transform.position + new Vector3 (generateAreaRand.xMin, generateAreaRand.yMin, 0);
			spawnPoint = new Vector3 (spawnPoint.x + xBaseOffset, spawnPoint.y, spawnPoint.z);

			if (!isOnStart)
			{
				offsetX = mainCamera.aspect * mainCamera.orthographicSize * 2 + Random.Range (spawnPoint.x - generateAreaRand.width / 2, spawnPoint.x + generateAreaRand.width / 2);
			}
			else
			{
				offsetX = Random.Range (spawnPoint.x - generateAreaRand.width / 2, spawnPoint.x + generateAreaRand.width / 2);
			}
			// The row ends at the first draw past the limit, so how many splats are spawned
			// depends on the random values.
			if (offsetX > cameraWidth) 
			{
				break;
			}
			offsetY = Random.Range (spawnPoint.y - generateAreaRand.height / 2, spawnPoint.y + generateAreaRand.height / 2);

			GameObject randomSplatPrefab = splatsPrefab [Random.Range (0, splatsPrefab.Count)];

			Transform newSplat = PoolManager.Pools ["Splats Pool"].Spawn (randomSplatPrefab, transform);
			currentSplats.Add (newSplat.gameObject);

			Vector3 pointInSpace = new Vector3 (offsetX, offsetY, 0);
			newSplat.position = pointInSpace;

			i++;
		}
	}

	private void shiftToLeftSplats(float duration, AnimationCurve animCurve)
	{
		
		// The limit lies one full screen width left of the camera's x.
		float leftCameraLimit = mainCamera.transform.position.x - mainCamera.orthographicSize * 2 * mainCamera.aspect;

		for (int i = 0; i < currentSplats.Count; i++) 
		{
			SplatItem item = currentSplats [i].GetComponent<SplatItem>();

			if (item == null) 
			{
				continue;
			}

			if (item.transform.position.x < leftCameraLimit)
			{
				PoolManager.Pools ["Splats Pool"].Despawn (currentSplats [i].transform);
				// Entries are set to null rather than removed, so the loop indices stay valid.
				// RemoveAll compacts the list after the loop.
				currentSplats [i] = null;
				continue;
			}

			// Each splat is sent one full screen width left, using the caller's duration and
			// curve.
			StartCoroutine (item.MoveFromCurrentToPoint (item.transform.position + Vector3.left * mainCamera.aspect * mainCamera.orthographicSize * 2
			, duration, animCurve));
		}
		currentSplats.RemoveAll (p => p == null);
	}

	/// <summary>
	/// Draws the base area in cyan and the random area in yellow at their xMin/yMin offsets from
	/// the object.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Vector3 spawnPoint = transform.position + new Vector3 (generateAreaBase.xMin, generateAreaBase.yMin, 0);
		Vector3 size = new Vector3 (generateAreaBase.width, generateAreaBase.height, 0);
		Gizmos.DrawWireCube (spawnPoint, size);

		spawnPoint = transform.position + new Vector3 (generateAreaRand.xMin, generateAreaRand.yMin, 0);
		size = new Vector3 (generateAreaRand.width, generateAreaRand.height, 0);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube (spawnPoint, size);
	}
}
