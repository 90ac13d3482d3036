/*
 * Interacting with the button shows its pressed sprite, shows the door as unlocked, turns off the
 * door's lock collider and plays an unlock sound through the main camera's AudioController.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour, IInteractable {

	[SerializeField]
	private GameObject DoorLockCollider, DoorObject;

	[SerializeField]
	private Sprite DoorUnlockedSprite, PressedSprite;

	[SerializeField]
	private AudioClip UnlockDoor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Interact() {
		Debug.Log("Button hit");
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		sprite.sprite = PressedSprite;
		DoorObject.GetComponent<SpriteRenderer>().sprite = DoorUnlockedSprite;
		// DoorResetOnDeath.Reset turns this collider back on.
		DoorLockCollider.SetActive(false);
		Camera.main.GetComponent<AudioController>().PlaySoundEffect(UnlockDoor);
	}
}
