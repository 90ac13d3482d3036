/*
 * Moves the player with four remappable keys by pushing a Rigidbody2D, and runs a slow-motion
 * meter that works while shift is held. At start the top speed and sprite scale are multiplied by
 * the modifiers of the character that CharacterRandomiser generated, so that component must
 * already hold a character. Each frame the meter drains while slow motion is on and refills
 * otherwise, and it is drawn into the SlowBar image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterMovementController : MonoBehaviour
{

    [SerializeField]
    private float mWalkForce = 10f;

    [SerializeField]
    private float MaxVelocity = 2f;

    /// <summary>
    /// Cleared by DeathSpawnController.KillPlayer on death.
    /// </summary>
    public bool canMove = true;

    //Slow mo mechanics
    private bool sloMo;
    /// <summary>
    /// Remaining slow-motion charge, from 0 up to about sloMoStartTime, which is the full charge.
    /// </summary>
    private float sloMoCurrentTime;

    [SerializeField]
    private float sloMoStartTime = 1f;

    private bool slomoRecharging;

    [SerializeField]
    private Image sloImage;

    /// <summary>
    /// Changed by DirectionSwitch and set back to WASD by resetDirections.
    /// </summary>
    public KeyCode moveUp = KeyCode.W;
    public KeyCode moveDown = KeyCode.S;
    public KeyCode moveLeft = KeyCode.A;
    public KeyCode moveRight = KeyCode.D;

    void Start()
    {
        Debug.Log("Speed Mod: " + GetComponent<CharacterRandomiser>().GetPerson().GetSpeedMod() + " || Size Mod: " + GetComponent<CharacterRandomiser>().GetPerson().GetSizeMod());
        MaxVelocity = MaxVelocity * GetComponent<CharacterRandomiser>().GetPerson().GetSpeedMod();
        transform.localScale = new Vector3(transform.localScale.x * GetComponent<CharacterRandomiser>().GetPerson().GetSizeMod(), transform.localScale.y * GetComponent<CharacterRandomiser>().GetPerson().GetSizeMod(), 1);
        sloMoCurrentTime = sloMoStartTime;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKey(moveUp))
        {
            // Past the cap, the speed on that axis is set back to it; otherwise a fixed force is
            // added every frame the key is held.
            if (rigidbody2D.velocity.y > MaxVelocity)
            {
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, MaxVelocity);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(0, mWalkForce));
            }
        }

        if (Input.GetKey(moveLeft))
        {
            if (rigidbody2D.velocity.x < -MaxVelocity)
            {
                rigidbody2D.velocity = new Vector2(-MaxVelocity, rigidbody2D.velocity.y);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(-mWalkForce, 0));
            }
        }

        if (Input.GetKey(moveDown))
        {
            if (rigidbody2D.velocity.y < -MaxVelocity)
            {
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, -MaxVelocity);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(0, -mWalkForce));
            }
        }

        if (Input.GetKey(moveRight))
        {
            if (rigidbody2D.velocity.x > MaxVelocity)
            {
                rigidbody2D.velocity = new Vector2(MaxVelocity, rigidbody2D.velocity.y);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(mWalkForce, 0));
            }
        }


        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            sloMo = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
        {
            sloMo = false;
        }
        
        if (sloMo)
        {
            // Time.deltaTime is already halved by the 0.5 time scale, so the drain is about one
            // unit of charge per real second; with sloMoStartTime 1, slow motion lasts about one
            // second.
            sloMoCurrentTime -= Time.deltaTime * 2;
            if (sloMoCurrentTime <= 0)
            {
                // An empty meter ends slow motion; the next frame's else branch restores time
                // scale 1, and a new shift press is needed to start again.
                sloMo = false;
            }
            else
            {
                Time.timeScale = 0.5f;
            }
        }
        else
        {
            // Refills at half the game-time rate: from empty to the default full charge of 1 takes
            // about 2 seconds, and it can end slightly above full.
            if (sloMoCurrentTime <= sloMoStartTime)
            {
                sloMoCurrentTime += Time.deltaTime / 2;
            }
            Time.timeScale = 1f;
        }

        
            // Looks up the SlowBar object by name every frame, so the scene must contain one with
            // an Image.
            sloImage = GameObject.Find("SlowBar").GetComponent<Image>();
            // The fill is the charge fraction; a charge of 0.25 out of 1 shows a quarter bar.
            sloImage.fillAmount = (sloMoCurrentTime / sloMoStartTime);
        

    }

    /// <summary>
    /// Called by ChangeRoomController when a door is entered, undoing any DirectionSwitch remap.
    /// </summary>
    public void resetDirections()
    {
        moveUp = KeyCode.W;
        moveDown = KeyCode.S;
        moveLeft = KeyCode.A;
        moveRight = KeyCode.D;
    }

}
