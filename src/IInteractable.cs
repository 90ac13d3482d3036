/*
 * Contract for objects the player can act on, implemented by mines and lasers.
 */
using UnityEngine;

public interface IInteractable {
    void Interact();
}
