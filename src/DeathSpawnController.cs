/*
 * Handles the player's death and the respawn of a replacement character. KillPlayer acts once per
 * body: it leaves the splat animation in place, turns the body into an inert corpse and plays the
 * death sound. SpawnNewCharacter only acts after that; it clones PlayerObject at the current spawn
 * point, hands over the shared references, strips this body's scripts and resets every IResetable
 * in the scene.
 */
using UnityEngine;

public class DeathSpawnController : MonoBehaviour
{
    [SerializeField]
    private Animator DeathAnimator;

    /// <summary>
    /// Current respawn location, moved by ChangeRoomController as rooms are entered and copied to
    /// each new character.
    /// </summary>
    public GameObject SpawnPoint;

    /// <summary>
    /// The object cloned for every respawn; each clone receives the same reference.
    /// </summary>
    public GameObject PlayerObject;

    [SerializeField]
    private AudioClip DeathSFX;

    private CharacterMovementController movementController;

    private CharacterInteractionController interactionController;

    [SerializeField]
    private Animator splat;

    /// <summary>
    /// Stops KillPlayer from running twice and SpawnNewCharacter from running before death.
    /// </summary>
    private bool isPlayerAlive = true;

    // Use this for initialization
    void Start()
    {
        DeathAnimator = GetComponent<Animator>();
        movementController = gameObject.GetComponent<CharacterMovementController>();
        interactionController = gameObject.GetComponent<CharacterInteractionController>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SpawnNewCharacter()
    {
        Debug.Log("Spawner called");
        if (!isPlayerAlive)
        {
            Debug.Log("New character");

            GetComponent<CharacterRandomiser>().CreateNewPlayer();

            GameObject newPlayer = Instantiate(PlayerObject, SpawnPoint.transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;

            newPlayer.GetComponent<DeathSpawnController>().SpawnPoint = SpawnPoint;
            
            newPlayer.tag = "Player";
            newPlayer.name = "Character";
            gameObject.name = "DeadCharacter";

            // A fixed scale that the clone's own CharacterMovementController.Start then multiplies
            // by the new size modifier.
            newPlayer.transform.localScale = new Vector3(6, 6, 1);


            newPlayer.GetComponent<CharacterRandomiser>().UICharacterDescription = GetComponent<CharacterRandomiser>().UICharacterDescription;
            newPlayer.GetComponent<SpriteRenderer>().color = new Color(Random.value, Random.value, Random.value);
            newPlayer.GetComponent<DeathSpawnController>().PlayerObject = PlayerObject;
            Destroy(GetComponent<Animator>());
            // Destroy takes effect at the end of the frame, so the code after this loop still runs
            // even though this component is among those destroyed.
            foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>())
            {
                Destroy(script);
            }

            // Every IResetable in the level returns to its start state for the new character.
            foreach (MonoBehaviour script in FindObjectsOfType(typeof(MonoBehaviour)))
            {
                if (script is IResetable)
                {
                    (script as IResetable).Reset();
                }
            }
        }
    }

    public void KillPlayer()
    {
        if (isPlayerAlive)
        {
            // Unparenting leaves the splat at the body's world position, independent of the body
            // from now on.
            this.splat.transform.parent = null;
            this.splat.SetTrigger("splat");
            movementController.canMove = false;
            interactionController.canInteract = false;
            isPlayerAlive = false;
            Debug.Log("Player death");
            DeathAnimator.SetTrigger("Die");
            // Removes the body's collider and rigidbody, so the corpse no longer collides or moves.
            Destroy(GetComponent<BoxCollider2D>());
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<CharacterMovementController>());
            Destroy(GetComponent<CharacterInteractionController>());

            Camera.main.GetComponent<AudioController>().PlaySoundEffect(DeathSFX);
        }
    }

    public void UpdateSpawnPoint(GameObject SpawnPoint)
    {
        this.SpawnPoint = SpawnPoint;
    }
}
