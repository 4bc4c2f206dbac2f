/*
 * Marker component with no members; GameScene returns it for RoomVisuals.enemies.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
}
