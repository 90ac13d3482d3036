/*
 * A mine that counts down from timerStart while the player stands in its trigger, flashing red or
 * green at random with a matching beep. Interacting during green disarms it and turns off its
 * colliders. Interacting during red, colliding with it, or letting the countdown finish explodes
 * it. Once it has exploded, a player inside the trigger is killed on each physics step until Reset
 * clears kill.
 */
using UnityEngine;

public class MineController : MonoBehaviour, IInteractable, IResetable {

    [SerializeField]
    private float timerStart = 4.0f;
    private Animator animator;

    private bool flashing = false;
    private bool kill = false;
    /// <summary>
    /// True only while the last flash was green, and Interact reads it to choose between disarming
    /// and exploding; it starts false, so interacting before any flash explodes the mine.
    /// </summary>
    private bool safe = false;
    private float timerCurrent;

    // audio
    [SerializeField]
    private AudioClip beep1;
    [SerializeField]
    private AudioClip beep2;
    [SerializeField]
    private AudioClip aBoom;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        timerCurrent = timerStart;
    }

    // Update is called once per frame
    void Update ()  {
        if (flashing) {
            timerCurrent -= Time.deltaTime;
            if (timerCurrent <= 0) {
                Boom();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if(collider.CompareTag("Player")) {
            flashing = true;
            StartRandomColourAnimation();
        }
    }

    void OnTriggerStay2D(Collider2D collider) {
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
            StopAnimation();
            // Leaving restarts the countdown in full; with timerStart 4, leaving after 3 s gives
            // the next entry another 4 s.
            timerCurrent = timerStart;
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.CompareTag("Player")) {
            Boom();
        }
    }

    public void SetSafe() {
        safe = true;
    }

    public void SetUnsafe() {
        safe = false;
    }

    public void StartRandomColourAnimation()
    {
        // No flash starts after the mine has exploded, and safe keeps its last value in that case.
        if (flashing && !kill)
        {
            if (Random.Range(0,2) == 0)
            {
                animator.SetTrigger("flashRed");
                Camera.main.GetComponent<AudioController>().PlaySoundEffect(beep1);
                SetUnsafe();
            }
            else
            {
                animator.SetTrigger("flashGreen");
                Camera.main.GetComponent<AudioController>().PlaySoundEffect(beep2);
                SetSafe();
            }
        }
    }

    public void StopAnimation()
    {
        // Pending triggers are cleared before reset so that a queued flash, tick or boom cannot
        // fire after the animator returns to its start state.
        gameObject.GetComponent<Animator>().ResetTrigger("flashRed");
        gameObject.GetComponent<Animator>().ResetTrigger("flashGreen");
        gameObject.GetComponent<Animator>().ResetTrigger("disarm");
        gameObject.GetComponent<Animator>().ResetTrigger("boom");
        gameObject.GetComponent<Animator>().ResetTrigger("tick");
        animator.SetTrigger("reset");
    }

    private void Disarm() {
        animator.SetTrigger("disarm");
        flashing = false;
    }

    private void Boom() {
        animator.SetTrigger("boom");
        // The explosion sound plays only on the first Boom, because the countdown calls Boom on
        // every frame after reaching zero while flashing.
        if (!kill) {
            Camera.main.GetComponent<AudioController>().PlaySoundEffect(aBoom);
        }
        kill = true;
    }

    /// <summary>
    /// Interacting on green disarms the mine and disables its colliders so it can no longer be
    /// triggered. On red, the mine explodes as when its timer runs out.
    /// </summary>
    public void Interact() {
        if (safe) {
            Disarm();
            // Clearing kill here means a green disarm after an explosion also stops further kills.
            kill = false;
            var colliders = gameObject.GetComponents<Collider2D>();
            foreach (Collider2D collider in colliders) {
                collider.enabled = false;
            }
        } else {
            Boom();
        }
    }

    public void RemoveThis() {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        var colliders = gameObject.GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders) {
            collider.enabled = false;
        }
        StopAnimation();
        flashing = false;
        timerCurrent = timerStart;
    }

    /// <summary>
    /// Reset restores visibility and collision, and a mine that exploded no longer kills.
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
