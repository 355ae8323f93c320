/*
 * Data record for a snail type: speed cap, sprite path, text ids.
 */
using UnityEngine;

public class RefSnailSpawner : SYVIRIO.RefBaseData
{
    public float maxSpeedPerFrame;
    public string spritePath;
    public int titleTextId;
    public int descTextId;
}
