using UnityEngine;

public interface IDamageable
{
    /// <summary>
    /// Takes the object that was hit and the damage to apply.
    /// </summary>
    void TakeDamage(GameObject thinggothit, float damageAmount);
}
