/*
 * Kills any object tagged Player that enters this trigger, through its DeathSpawnController.
 */
using UnityEngine;

public class BladeCollision : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player"){
			other.gameObject.GetComponent<DeathSpawnController>().KillPlayer();
			Debug.Log("Player Killed");
		}
	}
}
