/*
 * Maps the four directions to grid offsets, opposites and z rotations through parallel arrays
 * indexed by the enum's integer value, so all three arrays must follow the enum's order. Index 0
 * is +y and index 1 is +x, and each entry in opposites is two places away.
 */
using UnityEngine;
public static class LevelDirections
{
    public static RoomCoordinates[] vectors = {
        new RoomCoordinates(0, 1),
        new RoomCoordinates(1, 0),
        new RoomCoordinates(0, -1),
        new RoomCoordinates(-1, 0)
    };
    private static LevelDirection[] opposites = {
        LevelDirection.South,
        LevelDirection.West,
        LevelDirection.North,
        LevelDirection.East
    };
    private static Quaternion[] rotations = {
        Quaternion.Euler(0f, 0f, 90f),
        Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(0f, 0f, -90f),
        Quaternion.Euler(0f, 0f, -180f)
    };
    public const int Count = 4;
    public static LevelDirection RandomValue
    {
        get
        {
            // Count is exclusive here, so all four values are equally likely.
            return (LevelDirection)Random.Range(0, Count);
        }
    }
    public static RoomCoordinates ToRoomCoordinates(this LevelDirection direction)
    {
        return vectors[(int)direction];
    }
    public static LevelDirection GetOpposite(this LevelDirection direction)
    {
        return opposites[(int)direction];
    }
    public static Quaternion ToRotation(this LevelDirection direction)
    {
        return rotations[(int)direction];
    }
}
