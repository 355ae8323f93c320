/*
 * Data record for a crab type: speed cap, sprite path, text ids.
 */
using UnityEngine;

public class RefCrabSpawner : SYVIRIO.RefBaseData
{
    public float maxSpeedPerFrame;
    public string spritePath;
    public int titleTextId;
    public int descTextId;
}
