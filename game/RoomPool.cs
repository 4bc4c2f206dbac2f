/*
 * Holds inspector-assigned room prefab arrays grouped by their open sides and returns a random
 * prefab for a set of passage directions. Room.ShowRoomsVisuals picks the overload by passage
 * count. Each overload maps its directions to one array and draws an index with
 * UnityEngine.Random.Range. The integer form of Range excludes its upper bound. Argument order
 * does not matter in the two- and three-direction overloads, because every check tests all
 * arguments.
 */
using System;
using UnityEngine;

[Serializable]
public class RoomPool {
    /// <summary>
    /// Each array must be non-empty when drawn from: Range(0, 0) returns 0, and indexing an empty
    /// array throws.
    /// </summary>
    [SerializeField] GameObject[] oneWayNorth, oneWayEast, oneWaySouth, oneWayWest;
    [SerializeField] GameObject[] twoWaysNorthEast, twoWaysSouthEast, twoWaysSouthWest, twoWaysNorthWest, twoWaysNorthSouth, twoWaysEastWest;
    [SerializeField] GameObject[] threeWaysNorthEastSouth, threeWaysEastSouthWest, threeWaysSouthWestNorth, threeWaysWestNorthEast;
    [SerializeField] GameObject[] fourWays;

    /// <summary>
    /// With one opening, the draw comes from the array for that single direction; a cast value
    /// outside 0 to 3 throws.
    /// </summary>
    public GameObject getRandomRoom (LevelDirection direction) {
        switch (direction) {
            case LevelDirection.North: return oneWayNorth [UnityEngine.Random.Range(0, oneWayNorth.Length)];
            case LevelDirection.East: return oneWayEast [UnityEngine.Random.Range(0, oneWayEast.Length)];
            case LevelDirection.South: return oneWaySouth [UnityEngine.Random.Range(0, oneWaySouth.Length)];
            case LevelDirection.West: return oneWayWest [UnityEngine.Random.Range(0, oneWayWest.Length)];
            default: throw new System.Exception("Not a valid direction");
        }
    }
    /// <summary>
    /// Checks pairs in a fixed order and returns from the first pair whose two directions both
    /// appear. Example: (West, North) fails the NorthEast, SouthEast and SouthWest checks and draws
    /// from twoWaysNorthWest. Two equal arguments match no pair and return null.
    /// </summary>
    public GameObject getRandomRoom (LevelDirection directionA, LevelDirection directionB) {
        if (directionA == LevelDirection.North || directionB == LevelDirection.North)
            if (directionA == LevelDirection.East || directionB == LevelDirection.East)
                return twoWaysNorthEast [UnityEngine.Random.Range(0, twoWaysNorthEast.Length)];

        if (directionA == LevelDirection.East || directionB == LevelDirection.East)
            if (directionA == LevelDirection.South || directionB == LevelDirection.South)
                return twoWaysSouthEast [UnityEngine.Random.Range(0, twoWaysSouthEast.Length)];

        if (directionA == LevelDirection.South || directionB == LevelDirection.South)
            if (directionA == LevelDirection.West || directionB == LevelDirection.West)
                return twoWaysSouthWest [UnityEngine.Random.Range(0, twoWaysSouthWest.Length)];

        if (directionA == LevelDirection.West || directionB == LevelDirection.West)
            if (directionA == LevelDirection.North || directionB == LevelDirection.North)
                return twoWaysNorthWest [UnityEngine.Random.Range(0, twoWaysNorthWest.Length)];

        if (directionA == LevelDirection.North || directionB == LevelDirection.North)
            if (directionA == LevelDirection.South || directionB == LevelDirection.South)
                return twoWaysNorthSouth [UnityEngine.Random.Range(0, twoWaysNorthSouth.Length)];

        if (directionA == LevelDirection.East || directionB == LevelDirection.East)
            if (directionA == LevelDirection.West || directionB == LevelDirection.West)
                return twoWaysEastWest [UnityEngine.Random.Range(0, twoWaysEastWest.Length)];

        return null;
    }
    /// <summary>
    /// Each check needs all three of its directions among the arguments. Example: (North, West,
    /// South) fails the first two checks and draws from threeWaysSouthWestNorth. A repeated
    /// direction leaves only two distinct sides, so nothing matches and null is returned.
    /// </summary>
    public GameObject getRandomRoom (LevelDirection directionA, LevelDirection directionB, LevelDirection directionC) {
        if (directionA == LevelDirection.North || directionB == LevelDirection.North || directionC == LevelDirection.North)
            if (directionA == LevelDirection.East || directionB == LevelDirection.East || directionC == LevelDirection.East)
                if (directionA == LevelDirection.South || directionB == LevelDirection.South || directionC == LevelDirection.South)
                    return threeWaysNorthEastSouth [UnityEngine.Random.Range(0, threeWaysNorthEastSouth.Length)];

        if (directionA == LevelDirection.East || directionB == LevelDirection.East || directionC == LevelDirection.East)
            if (directionA == LevelDirection.South || directionB == LevelDirection.South || directionC == LevelDirection.South)
                if (directionA == LevelDirection.West || directionB == LevelDirection.West || directionC == LevelDirection.West)
                    return threeWaysEastSouthWest [UnityEngine.Random.Range(0, threeWaysEastSouthWest.Length)];

        if (directionA == LevelDirection.South || directionB == LevelDirection.South || directionC == LevelDirection.South)
            if (directionA == LevelDirection.West || directionB == LevelDirection.West || directionC == LevelDirection.West)
                if (directionA == LevelDirection.North || directionB == LevelDirection.North || directionC == LevelDirection.North)
                    return threeWaysSouthWestNorth [UnityEngine.Random.Range(0, threeWaysSouthWestNorth.Length)];

        if (directionA == LevelDirection.West || directionB == LevelDirection.West || directionC == LevelDirection.West)
            if (directionA == LevelDirection.North || directionB == LevelDirection.North || directionC == LevelDirection.North)
                if (directionA == LevelDirection.East || directionB == LevelDirection.East || directionC == LevelDirection.East)
                    return threeWaysWestNorthEast [UnityEngine.Random.Range(0, threeWaysWestNorthEast.Length)];

        return null;
    }
    /// <summary>
    /// The arguments are not read; any four directions draw from fourWays.
    /// </summary>
    public GameObject getRandomRoom (LevelDirection directionA, LevelDirection directionB, LevelDirection directionC, LevelDirection directionD) {
        return fourWays [UnityEngine.Random.Range(0, fourWays.Length)];
    }
}
