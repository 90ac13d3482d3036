using UnityEngine;

/// <summary>
/// Re-locks a door by turning its lock collider back on.
/// </summary>
public class DoorResetOnDeath : MonoBehaviour, IResetable {

	[SerializeField]
	private GameObject LockCollider;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Reset() {
		LockCollider.SetActive(true);
	}
}
