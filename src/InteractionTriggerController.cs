/*
 * Passes each collider overlapping this trigger, every physics step, to the character's
 * interaction controller with this side's name.
 */
using UnityEngine;

public class InteractionTriggerController : MonoBehaviour
{

    [SerializeField]
    private string mColliderDirection;

    [SerializeField]
    private CharacterInteractionController interactionController;


    void OnTriggerStay2D(Collider2D collider)
    {
        interactionController.Collided(mColliderDirection, collider);
    }

}
