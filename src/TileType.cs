/// <summary>
/// Kind of one grid cell: the hero walks on Free, Stone stops a blast, Wood burns to Free.
/// </summary>
public enum TileType
{
    Free,
    Stone,
    Wood
}
