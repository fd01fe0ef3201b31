using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only a scene reference in position; Start and Update do nothing.
/// </summary>
public class CharacterMenuPosition : MonoBehaviour
{
	public GameObject position;

	// Use this for initialization
	void Start()
	{		
		
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
