using UnityEngine;

/// <summary>
/// Hides an indicator at start by copying the parent's colour with alpha set to zero.
/// </summary>
public class BasicIndicatorScripts : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		// Only the parent's RGB is kept; alpha is forced to 0.
		Color parentColour = GetComponentInParent<Renderer>().material.color;
		renderer.material.color = new Color(parentColour.r, parentColour.g, parentColour.b, 0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
