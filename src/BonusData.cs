/// <summary>
/// Places one bonus of a given kind at integer X and Y coordinates.
/// </summary>
public struct BonusData
{
    public int X;
    public int Y;
    public BonusType Type;
}
