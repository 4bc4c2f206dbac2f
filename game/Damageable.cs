using UnityEngine;

public class Damageable : MonoBehaviour
{
    /// <summary>
    /// Takes the hit points off this object's HP; returns whether the hit took effect.
    /// </summary>
    public bool TakeDamage(int amount, Vector3 sourcePosition)
    {
        return TryGetComponent(out HP hp) && hp.Damage(amount);
    }
}
