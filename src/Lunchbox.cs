using UnityEngine;

/// <summary>
/// The character's lunchbox: collected items fly to this transform's position.
/// </summary>
public class Lunchbox : MonoBehaviour
{
}
