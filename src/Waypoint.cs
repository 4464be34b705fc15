/// <summary>
/// Holds one integer X and Y position, the element type of EnemyData.Waypoints.
/// </summary>
public struct Waypoint
{
    public int X;
    public int Y;
}
