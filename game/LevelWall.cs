/*
 * RoomEdge subtype that Level places toward the grid bounds or toward cells that are already
 * occupied.
 */
using UnityEngine;

public class LevelWall : RoomEdge
{
}
