/*
 * Lets the player use interactable objects beside them with the arrow keys. Each side of the
 * character has a trigger whose InteractionTriggerController passes overlapping colliders to
 * Collided with that side's name. Pressing the matching arrow while a collider tagged Interactable
 * overlaps that side calls Interact on each IInteractable component of that collider and makes the
 * side's indicator opaque; LateUpdate makes it transparent again when the key is released.
 */
using UnityEngine;
using System;

public class CharacterInteractionController : MonoBehaviour
{
    /// <summary>
    /// Cleared by DeathSpawnController.KillPlayer so a dead character can no longer interact.
    /// </summary>
    public bool canInteract = true;

    [SerializeField]
    private BoxCollider2D TopCollider;

    [SerializeField]
    private Renderer TopIndicator;
    [SerializeField]
    private BoxCollider2D BottomCollider;

    [SerializeField]
    private Renderer BottomIndicator;
    [SerializeField]
    private BoxCollider2D LeftCollider;

    [SerializeField]
    private Renderer LeftIndicator;
    [SerializeField]
    private BoxCollider2D RightCollider;

    [SerializeField]
    private Renderer RightIndicator;


    /// <summary>
    /// direction must be "Left", "Right", "Top" or "Bottom"; any other value matches no branch and
    /// does nothing.
    /// </summary>
    public void Collided(String direction, Collider2D collider)
    {
        if (canInteract)
        {
            // Every MonoBehaviour on the collider's object is checked, so an object with two
            // IInteractable components has both triggered by one key press.
            MonoBehaviour[] interactions = collider.GetComponents<MonoBehaviour>();

            foreach (var interaction in interactions)
            {
                if (interaction is IInteractable)
                {
                    // GetKeyDown is true only in the frame the key went down, so holding the key
                    // does not repeat the interaction.
                    if (Input.GetKeyDown(KeyCode.LeftArrow) && direction == "Left" && collider.CompareTag("Interactable"))
                    {
                        (interaction as IInteractable).Interact();
                        // Alpha 1 shows the indicator and keeps its colour; BasicIndicatorScripts
                        // starts it at alpha 0 in the parent's colour.
                        LeftIndicator.material.color = new Color(LeftIndicator.material.color.r, LeftIndicator.material.color.g, LeftIndicator.material.color.b, 1f);
                    }
                    if (Input.GetKeyDown(KeyCode.RightArrow) && direction == "Right" && collider.CompareTag("Interactable"))
                    {
                        (interaction as IInteractable).Interact();
                        RightIndicator.material.color = new Color(RightIndicator.material.color.r, RightIndicator.material.color.g, RightIndicator.material.color.b, 1f);
                    }
                    if (Input.GetKeyDown(KeyCode.UpArrow) && direction == "Top" && collider.CompareTag("Interactable"))
                    {
                        (interaction as IInteractable).Interact();
                        TopIndicator.material.color = new Color(TopIndicator.material.color.r, TopIndicator.material.color.g, TopIndicator.material.color.b, 1f);
                    }
                    if (Input.GetKeyDown(KeyCode.DownArrow) && direction == "Bottom" && collider.CompareTag("Interactable"))
                    {
                        (interaction as IInteractable).Interact();
                        BottomIndicator.material.color = new Color(BottomIndicator.material.color.r, BottomIndicator.material.color.g, BottomIndicator.material.color.b, 1f);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Runs after all Update calls; releasing any arrow sets that side's indicator to alpha 0,
    /// whether or not it was lit.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            LeftIndicator.material.color = new Color(LeftIndicator.material.color.r, LeftIndicator.material.color.g, LeftIndicator.material.color.b, 0f);
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            RightIndicator.material.color = new Color(RightIndicator.material.color.r, RightIndicator.material.color.g, RightIndicator.material.color.b, 0f);
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            TopIndicator.material.color = new Color(TopIndicator.material.color.r, TopIndicator.material.color.g, TopIndicator.material.color.b, 0f);
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            BottomIndicator.material.color = new Color(BottomIndicator.material.color.r, BottomIndicator.material.color.g, BottomIndicator.material.color.b, 0f);
        }
    }

}
