using UnityEngine;

public class LasorAlt1Controller : MonoBehaviour, IInteractable, IResetable {

    private Vector3 shotAngle;
    private float shotDistance;
    [SerializeField]
    private GameObject beam;
    [SerializeField]
    private Transform emmisionPoint;
    [SerializeField]
    private ParticleSystem particles;
    [SerializeField]
    private float distanceScaleMultiplier = 0.4f;
    [SerializeField]
    private float distanceScaleTweak = 0.01f;
    private bool shooting = true;
    [SerializeField]
    private float spinRate = 1.0f;

    // Update is called once per frame
    void Update () {
        // Get the angle and distance to use for the beam length
        shotAngle = transform.TransformDirection(Vector2.up);
        // The ray starts at the emission point, so it can strike anything in its path, and a miss
        // leaves distance at zero.
        RaycastHit2D hit = Physics2D.Raycast(emmisionPoint.position, shotAngle);
        shotDistance = hit.distance;

        // Set the beam scale to the new distance
        beam.transform.localScale = new Vector3(0.05f, hit.distance * distanceScaleMultiplier - distanceScaleTweak, 1);

        // use hit to kill player
        if (hit) {
            if (hit.collider.CompareTag("Player")) {
                hit.collider.gameObject.GetComponent<DeathSpawnController>().KillPlayer();
            }
        }
    }

    public void Interact() {
        // Interact toggles the spin by pausing the animator, and any speed other than 0 or 1 is
        // left unchanged.
        if (GetComponent<Animator>().speed == 0.0f) {
            GetComponent<Animator>().speed = 1.0f;
        } else if (GetComponent<Animator>().speed == 1.0f) {
            GetComponent<Animator>().speed = 0.0f;
        }
    }

    /// <summary>
    /// Reset leaves the laser paused rather than spinning.
    /// </summary>
    public void Reset() {
        GetComponent<Animator>().speed = 0.0f;
    }

}
