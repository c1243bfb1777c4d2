using UnityEngine;

public interface Shoot
{
    /// <summary>
    /// Takes a character's body and a force vector to apply to it.
    /// </summary>
    void Shoot(Rigidbody2D character, Vector3 clampedForce);
}
