using System;
using UnityEngine;

public class HP : MonoBehaviour
{
    public int hitPoints = 3;

    public event Action OnDeath;

    /// <summary>
    /// Returns false when the object is already dead. OnDeath is raised once, when the hit points
    /// reach 0, and the object is then destroyed.
    /// </summary>
    public bool Damage(int amount)
    {
        if (hitPoints <= 0)
            return false;

        hitPoints -= amount;
        if (hitPoints <= 0)
        {
            OnDeath?.Invoke();
            Destroy(gameObject);
        }
        return true;
    }
}
