/// <summary>
/// Names three enemy kinds, each a skeleton of a different colour.
/// </summary>
public enum EnemyType
{
    WhiteSkeleton,
    GoldSkeleton,
    RedSkeleton
}
