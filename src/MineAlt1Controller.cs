/*
 * A mine that counts down while the player stands in its trigger and explodes when the countdown
 * ends or the player collides with its solid collider. After Boom sets kill, a player still inside
 * the trigger is killed on each physics step. Pressing Space calls Reset, which restores
 * visibility and colliders and clears kill. RemoveThis hides the mine and returns the countdown
 * and animator to their start.
 */
using UnityEngine;


public class MineAlt1Controller : MonoBehaviour, IInteractable, IResetable {

    [SerializeField]
    private float timerStart = 4.0f;
    [SerializeField]
    private float boomTimerStart = 1.0f;
    private Animator animator;

    private bool flashing = false;
    private bool kill = false;

    private float timerCurrent;
    private float boomTimerCurrent;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        timerCurrent = timerStart;
        boomTimerCurrent = boomTimerStart;
    }

    // Update is called once per frame
    void Update ()  {
        if (Input.GetKeyDown(KeyCode.Space)) {
            Reset();
        }


        if (flashing)
        {
            // Leaving the trigger only clears flashing, so the countdown pauses rather than
            // restarts, and re-entering resumes from the remaining time; once it reaches zero,
            // Boom is called on every frame while flashing.
            timerCurrent -= Time.deltaTime;
            if (timerCurrent <= 0)
            {
                Boom();
            }
        }

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.CompareTag("Player"))
        {
            flashing = true;
            StartRandomColourAnimation();
                
        }
    }

    void OnTriggerStay2D(Collider2D collider) {
        // Once the mine has exploded, a player inside the trigger is killed.
        if (kill) {
            if (collider.CompareTag("Player")) {
                Debug.Log("Kill Player");
                collider.GetComponent<DeathSpawnController>().KillPlayer();
            }
        }
    }

        void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            flashing = false;
        }
    }

    /// <summary>
    /// A solid collision explodes the mine at once, whatever the countdown shows.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.collider.tag);
        if (collision.collider.CompareTag("Player"))
        {
            Boom();
        }
    }

    public void StopAnimation()
    {
        animator.SetTrigger("reset");
    }

    private void Boom()
    {
        kill = true;
        animator.SetTrigger("boom");
    }

    public void Interact()
    {
        animator.SetTrigger("tick");
    }

    public void StartRandomColourAnimation() {
        if (flashing) {
            // Random.Range with ints excludes the upper bound, so it returns 0 or 1 and each
            // colour has even odds.
            if (Random.Range(0,2) == 0) {
                animator.SetTrigger("flashRed");
            } else {
                animator.SetTrigger("flashGreen");
            }
        }
    }

    /// <summary>
    /// This resets the countdown but not kill; only Reset clears kill, so a mine removed after
    /// exploding still has kill set while its colliders are off.
    /// </summary>
    public void RemoveThis() {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        var colliders = gameObject.GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders) {
            collider.enabled = false;
        }
        animator.ResetTrigger("flashRed");
        animator.ResetTrigger("flashGreen");
        animator.ResetTrigger("boom");
        animator.ResetTrigger("tick");
        flashing = false;
        timerCurrent = timerStart;
        animator.SetTrigger("reset");
    }

    /// <summary>
    /// Reset makes the mine visible and collidable again, and a mine that exploded no longer kills;
    /// the timers are left as they are.
    /// </summary>
    public void Reset() {
        kill = false;
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        var colliders = gameObject.GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders) {
            collider.enabled = true;
        }
    }

}
