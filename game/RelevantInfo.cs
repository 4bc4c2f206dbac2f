/// <summary>
/// Kept across scenes. level is 1-based and picks the LevelGenerator's settings.
/// </summary>
public static class RelevantInfo
{
    public static int level = 1;
}
