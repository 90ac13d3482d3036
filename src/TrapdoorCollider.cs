/*
 * When the player enters the trigger, this stops its velocity, kills it and plays the trapdoor's
 * Kill animation.
 */
using UnityEngine;

public class TrapdoorCollider : MonoBehaviour {

		void OnTriggerEnter2D(Collider2D other){
			if(other.tag == "Player"){
				other.rigidbody2D.velocity = new Vector2(0,0);
				other.GetComponent<DeathSpawnController>().KillPlayer();
				GetComponent<Animator>().SetTrigger("Kill");
			}
		}
}
