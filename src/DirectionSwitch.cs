/*
 * Remaps the player's four movement keys to the configured ones when the player touches this
 * trigger, and plays a switch sound. The remap lasts until another switch or until a door calls
 * resetDirections.
 */
using UnityEngine;

public class DirectionSwitch : MonoBehaviour
{

    [SerializeField]
    private KeyCode NewMoveUp;

    [SerializeField]
    private KeyCode NewMoveDown;

    [SerializeField]
    private KeyCode NewMoveLeft;

    [SerializeField]
    private KeyCode NewMoveRight;

    [SerializeField]
    private AudioClip SwitchDirection;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The tagged object must carry a CharacterMovementController.
        if (other.CompareTag("Player"))
        {
            other.GetComponent<CharacterMovementController>().moveUp = NewMoveUp;
            other.GetComponent<CharacterMovementController>().moveLeft = NewMoveLeft;
            other.GetComponent<CharacterMovementController>().moveDown = NewMoveDown;
            other.GetComponent<CharacterMovementController>().moveRight = NewMoveRight;
            Camera.main.GetComponent<AudioController>().PlaySoundEffect(SwitchDirection);
        }
    }

}
