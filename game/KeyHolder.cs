/*
 * Subscribes to the object's HP death event in Start and spawns the orb prefab, unrotated, at the
 * object's position when that event fires.
 */
using UnityEngine;

[RequireComponent(typeof(Damageable))]
public class KeyHolder : MonoBehaviour
{
    public GameObject orbPrefab;
    void Start()
    {
        GetComponent<HP>().OnDeath += DropOrb;
    }

    private void DropOrb()
    {
        Instantiate(orbPrefab, transform.position, Quaternion.identity);
    }
}
