/*
 * Each frame, sets every child sprite's sorting order from the world y position, so lower objects
 * draw in front.
 */
using UnityEngine;

public class YPosAsLayerOrder : MonoBehaviour
{
    SpriteRenderer[] spriteRenderers;
    new Transform transform;
    void Update()
    {
        for (int i = 0;  i < spriteRenderers.Length; i++) {
            // The int cast truncates toward zero. Example: y = 1.5 gives -1500, and y = -0.25
            // gives 250.
            spriteRenderers[i].sortingOrder = -(int)(transform.position.y * 1000f);
        }
    }

    void Awake() {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        transform = GetComponent<Transform>();
    }
}
