/// <summary>
/// Four compass directions whose values 0 to 3 index a Room's edges array.
/// </summary>
public enum LevelDirection {
    North = 0,
    East = 1,
    South = 2,
    West = 3
}
