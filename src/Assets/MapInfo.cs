/*
 * Plain map record: a name plus two Unity positions, map and player spawn.
 */
using UnityEngine;

public class MapInfo
{
    public string Name;
    public Vector3 MapPos;
    public Vector3 PlayerSpawnPos;
}
