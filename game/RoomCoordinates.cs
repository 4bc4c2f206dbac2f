/// <summary>
/// A cell of the level grid. Adding a LevelDirections vector gives the neighbouring cell.
/// </summary>
[System.Serializable]
public struct RoomCoordinates
{
    public int x;
    public int y;

    public RoomCoordinates(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static RoomCoordinates operator +(RoomCoordinates a, RoomCoordinates b)
    {
        return new RoomCoordinates(a.x + b.x, a.y + b.y);
    }
}
