/// <summary>
/// One cell of the level grid, at X from -12 to 12 and Y from -7 to 7.
/// </summary>
public class SingleTile
{
    public SingleTile(TileType type, int x, int y)
    {
        Type = type;
        X = x;
        Y = y;
    }

    public TileType Type { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
}
