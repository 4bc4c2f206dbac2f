/*
 * Adds an inspector button through NaughtyAttributes that refreshes this object's
 * SpriteShapeController shape on demand.
 */
using UnityEngine;
using UnityEngine.U2D;
using NaughtyAttributes;

public class SpriteShapeRotationTest : MonoBehaviour
{
    [Button]
    void UpdateShape() {
        GetComponent<SpriteShapeController>().RefreshSpriteShape();
    }
}
