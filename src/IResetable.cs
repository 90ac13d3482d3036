/*
 * Contract for objects that mines and lasers restore by calling Reset.
 */
using UnityEngine;

public interface IResetable {
    void Reset();
}
