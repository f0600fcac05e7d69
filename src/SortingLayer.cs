/*
 * Keeps every Renderer on the object in step with a serialized sorting layer name and order. Awake
 * and OnValidate both push the serialized values through the property setters, so Inspector edits
 * reach the renderers, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	void OnValidate() {
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName {

		get {
			return layerName;
		}

		set {
			layerName = value;
			foreach (var r in GetComponents<Renderer>()) {

				r.sortingLayerName = layerName;

			}

		}
	}

	public int OrderInLayer {

		get {
			return orderInLayer;
		}

		set {

			orderInLayer = value;
			foreach (var r in GetComponents<Renderer>()) {

				r.sortingOrder = orderInLayer;

			}

		}
	}

	[SerializeField]
	int orderInLayer;

	Renderer _renderer;

	[SortingLayer]
	[SerializeField]
	string layerName = "Default";
}

/// <summary>
/// Marker attribute applied to layerName; it holds no data of its own.
/// </summary>
internal class SortingLayerAttribute : PropertyAttribute {
}
