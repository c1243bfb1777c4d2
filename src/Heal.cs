using UnityEngine;

public interface Heal
{
    /// <summary>
    /// Takes the object being healed and the amount to heal it by.
    /// </summary>
    void Heal(GameObject thinggotheal, float healAmount);
}
