using UnityEngine;

/// <summary>
/// A button that kills the character on contact instead of unlocking anything.
/// </summary>
public class ExplosiveButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other){
		// Assumes every Player-tagged collider carries a DeathSpawnController.
		if (other.CompareTag("Player")){
			other.GetComponent<DeathSpawnController>().KillPlayer();

		}
	}
}
