/*
 * Casts a 2D ray each frame from the emission point along the object's local up direction,
 * stretches the beam to the hit distance and kills a player the ray hits. Interact switches the
 * beam off and Reset switches it back on, each also driving the animator and particles.
 */
using UnityEngine;

public class LasorController : MonoBehaviour, IInteractable, IResetable {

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
        if (shooting) {
            // Get the angle and distance to use for the beam length
            shotAngle = transform.TransformDirection(Vector2.up);
            // The first collider along the ray fixes the beam length; a hit 5 units away gives a
            // y-scale of 5 * 0.4 - 0.01 = 1.99 with the default settings.
            RaycastHit2D hit = Physics2D.Raycast(emmisionPoint.position, shotAngle);
            shotDistance = hit.distance;

            // Set the beam scale to the new distance
            beam.transform.localScale = new Vector3(0.05f, hit.distance * distanceScaleMultiplier - distanceScaleTweak, 1);

            // use hit to kill player
            if (hit && hit.collider.CompareTag("Player")) {
                Debug.Log("Kill Player");
                hit.collider.gameObject.GetComponent<DeathSpawnController>().KillPlayer();
            }
        } else {
            beam.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Interact only turns the laser off; Reset is the only way to turn it back on.
    /// </summary>
    public void Interact() {
        shooting = false;
        GetComponent<Animator>().SetTrigger("stop");
        particles.Stop();
    }

    public void Reset() {
        shooting = true;
        GetComponent<Animator>().SetTrigger("reset");
        particles.Play();
    }

}
