/*
 * Moves the camera and the player into the neighbouring room when the player's non-trigger
 * collider passes through this door trigger. Entering records the camera position, resets the
 * player's keys to WASD and moves their respawn point to NextRoomSpawn. While the player stays
 * inside, movement is disabled and each physics step first eases the camera one room over, then
 * eases the player a short way into the new room, after which the door disables itself. Leaving
 * the trigger gives movement back.
 */
using UnityEngine;

public class ChangeRoomController : MonoBehaviour
{

    /// <summary>
    /// Must be exactly "Right", "Left", "Up" or "Down"; any other value only logs a warning, and
    /// movement stays off while the player is inside.
    /// </summary>
    [SerializeField]
    private string DoorDirection;

    /// <summary>
    /// Camera position when the player entered; the camera target is computed from it, and it is
    /// moved to the target once the camera arrives.
    /// </summary>
    private Vector3 CameraPosition = Vector3.zero;

    [SerializeField]
    private GameObject PlayerObject, NextRoomSpawn;

    private CharacterMovementController MovementController;

    /// <summary>
    /// Fraction of the remaining distance covered per step: with 0.2 the camera goes 0, 3, 5.4,
    /// 7.32 toward 15. The player uses a quarter of it, 0.05.
    /// </summary>
    private float LerpSpeed = 0.2f;

    private Vector3 TargetPos = Vector3.zero;
    /// <summary>
    /// False while the camera is moving, true once it has arrived and the player is being moved;
    /// nothing here sets it back to false.
    /// </summary>
    private bool MovedCamera;

    // Use this for initialization
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Ignores the player's own trigger colliders, such as the interaction triggers, so only
        // the body starts the transition.
        if (other.tag == "Player" && !other.isTrigger)
        {
            CameraPosition = Camera.main.transform.position;

            PlayerObject = other.gameObject;
            MovementController = PlayerObject.GetComponent<CharacterMovementController>();
            // Undoes any DirectionSwitch remapping before the player reaches the next room.
            MovementController.resetDirections();
            PlayerObject.GetComponent<DeathSpawnController>().UpdateSpawnPoint(NextRoomSpawn);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag != "Player" || other.isTrigger)
        {
            return;
        }

        // Only OnTriggerEnter2D or the inspector sets this, so a stay with no prior enter throws.
        if (PlayerObject == null)
        {
            throw new System.Exception("No player attached to door");
        }

        // Input stays frozen for the whole transition; OnTriggerExit2D turns it back on.
        MovementController.enabled = false;

        switch (DoorDirection)
        {
            case "Right":
                if(!MovedCamera)
                {
                    // One room to the side is 15 units; rooms above and below are 9 units apart.
                    TargetPos = CameraPosition + new Vector3(15f, 0, 0);
                    Debug.Log("Door entered going right");


                    Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, TargetPos, LerpSpeed);


                    // Arrival test: the camera is less than 0.1 short of the target on x, or
                    // already past it.
                    if (Camera.main.transform.position.x - TargetPos.x > -0.1f)
                    {
                        MovedCamera = true;
                        Camera.main.transform.position = TargetPos;
                        CameraPosition = TargetPos;

                        // Second-phase target, taken once: 2.5 units beyond where the player
                        // stands now, pulling them clear of the doorway.
                        TargetPos = PlayerObject.transform.position + new Vector3(2.5f, 0, 0);
                    }
                }
                else
                {
                    // The player moves at a quarter of the camera's rate, 0.05 of the remaining
                    // distance per step.
                    PlayerObject.transform.position = Vector3.Lerp(PlayerObject.transform.position, TargetPos, LerpSpeed/4);
                    if (PlayerObject.transform.position.x - TargetPos.x > -0.1f)
                    {
                        PlayerObject.transform.position = TargetPos;
                        MovementController.enabled = false;
                        this.enabled = false;
                    }
                }


                break;
            case "Left":
                if (!MovedCamera)
                {
                    TargetPos = CameraPosition + new Vector3(-15f, 0, 0);
                    Debug.Log("Door entered going left");


                    Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, TargetPos, LerpSpeed);


                    // Mirror of the right-hand test: arrival means x is less than 0.1 above the
                    // target, or already past it going left.
                    if (Camera.main.transform.position.x - TargetPos.x < 0.1f)
                    {
                        MovedCamera = true;
                        Camera.main.transform.position = TargetPos;
                        CameraPosition = TargetPos;

                        TargetPos = PlayerObject.transform.position + new Vector3(-2.5f, 0, 0);
                    }
                }
                else
                {
                    PlayerObject.transform.position = Vector3.Lerp(PlayerObject.transform.position, TargetPos, LerpSpeed/4);
                    if (PlayerObject.transform.position.x - TargetPos.x < 0.1f)
                    {
                        PlayerObject.transform.position = TargetPos;
                        MovementController.enabled = false;
                        this.enabled = false;
                    }
                }
                break;
            case "Up":
                if (!MovedCamera)
                {
                    TargetPos = CameraPosition + new Vector3(0, 9f, 0);
                    Debug.Log("Door entered going up");


                    Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, TargetPos, LerpSpeed);


                    if (Camera.main.transform.position.y - TargetPos.y > -0.1f)
                    {
                        MovedCamera = true;
                        Camera.main.transform.position = TargetPos;
                        CameraPosition = TargetPos;

                        TargetPos = PlayerObject.transform.position + new Vector3(0, 2.5f, 0);
                    }
                }
                else
                {
                    PlayerObject.transform.position = Vector3.Lerp(PlayerObject.transform.position, TargetPos, LerpSpeed / 4);
                    if (PlayerObject.transform.position.y - TargetPos.y > -0.1f)
                    {
                        PlayerObject.transform.position = TargetPos;
                        MovementController.enabled = false;
                        this.enabled = false;
                    }
                }
                break;
            case "Down":
                if (!MovedCamera)
                {
                    TargetPos = CameraPosition + new Vector3(0, -9f, 0);
                    Debug.Log("Door entered going down");


                    Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, TargetPos, LerpSpeed);


                    if (Camera.main.transform.position.y - TargetPos.y < 0.1f)
                    {
                        MovedCamera = true;
                        Camera.main.transform.position = TargetPos;
                        CameraPosition = TargetPos;

                        TargetPos = PlayerObject.transform.position + new Vector3(0, -2.5f, 0);
                    }
                }
                else
                {
                    PlayerObject.transform.position = Vector3.Lerp(PlayerObject.transform.position, TargetPos, LerpSpeed / 4);
                    if (PlayerObject.transform.position.y - TargetPos.y < 0.1f)
                    {
                        PlayerObject.transform.position = TargetPos;
                        MovementController.enabled = false;
                        this.enabled = false;
                    }
                }
                break;
            default:
                Debug.LogWarning("Door entered with no direction");
                break;
        }
    }

    /// <summary>
    /// Runs for any collider leaving, not only the player; it turns movement back on if a player
    /// was recorded, then disables this door.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if(MovementController)
        {
            MovementController.enabled = true;
        }
        this.enabled = false;
    }

}
