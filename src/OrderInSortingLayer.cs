/*
 * Sets this object's Canvas sortingOrder to orderLayer once, in Start.
 */
using UnityEngine;

public class OrderInSortingLayer : MonoBehaviour {

	public int orderLayer;

	void Start () {
		Canvas canvas = gameObject.GetComponent<Canvas>();
		canvas.sortingOrder = orderLayer;
	}
	
	void Update () {
		
	}
}
