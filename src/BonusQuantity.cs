/// <summary>
/// Pairs a bonus kind with a count of that kind, held in Count.
/// </summary>
public struct BonusQuantity
{
    public int Count;
    public BonusType Type;
}
