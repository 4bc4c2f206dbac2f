/*
 * Asset giving a level's grid-size and extra-room ranges, each read as an inclusive min and max,
 * plus its room pool.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New Level Settings", menuName = "Level Generation Settings")]
public class LevelGenerationSettings : ScriptableObject
{
    public Vector2 baseSizeLevel;
    public Vector2 adjacentRoomsSize;
    public RoomPool roomPool;
}
