/*
 * RoomEdge subtype that Level creates in pairs between a room and its newly created neighbour.
 */
using UnityEngine;

public class LevelPassage : RoomEdge
{
}
