/*
 * Describes one enemy by integer position and kind, plus a list of waypoints.
 */
using System.Collections.Generic;

public struct EnemyData
{
    public int X;
    public int Y;
    public EnemyType Type;
    public List<Waypoint> Waypoints;
}
