/*
 * Sorts child sprites by world y each frame. It keeps each sprite's sorting order from Awake as an
 * offset added to the y-based order, so sprites on one object keep their relative layering.
 */
using System.Collections.Generic;
using UnityEngine;

public class YPosAsLayerOrderWithOffset : MonoBehaviour
{
    /// <summary>
    /// Offsets are captured once in Awake, so sprites added later are not sorted.
    /// </summary>
    Dictionary<SpriteRenderer, int> offsets;
    new Transform transform;
    void Update() {
        foreach (SpriteRenderer spriteRenderer in offsets.Keys) {
            offsets.TryGetValue(spriteRenderer, out int value);
            // Example: offset 2 at y = 1.5 gives -1500 + 2 = -1498.
            spriteRenderer.sortingOrder = -(int)(transform.position.y * 1000f) + value;
        }
    }

    void Awake() {
        offsets = new Dictionary<SpriteRenderer, int>();
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()) {
            offsets.Add(spriteRenderer, spriteRenderer.sortingOrder);
        }

        transform = GetComponent<Transform>();
    }
}
