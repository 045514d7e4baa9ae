/*
 * Sets a layer on an object and, recursively and depth first, on every descendant.
 */
using UnityEngine;

public static class GameObjectUtils {

	public static void ChangeLayerChild(GameObject obj, int layer) {
		obj.layer = layer;
		Transform t = obj.transform;
		for (int i = 0; i < t.childCount; i++) {
			ChangeLayerChild(t.GetChild(i).gameObject, layer);
		}
	}
}
