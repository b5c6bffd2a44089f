/*
 * At start, puts the first renderer on this object or its children into the configured sorting
 * layer and order.
 */
using UnityEngine;

public class SortLayers : MonoBehaviour {

	public string sortingLayer = "Foreground";
	public int orderInLayer = -1;

	// Use this for initialization
	void Start () {
		Renderer myRenderer = GetComponentInChildren<Renderer>();
		if (myRenderer != null) {
			myRenderer.sortingLayerName = sortingLayer;
			myRenderer.sortingOrder = orderInLayer;
		}
		else {
			print ("No renderer");
		}
	}
}
