/// <summary>
/// Names seven bonus kinds; Shield comes first, so its underlying value is zero.
/// </summary>
public enum BonusType
{
    Shield,
    Speed,
    Control,
    BombLimit,
    Power,
    ExtraLife,
    Exit
}
