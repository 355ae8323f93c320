/*
 * Data record for one fish type: sprite, speed cap, sizes, base score, body and mouth geometry,
 * flocking settings and egg cycle in days.
 */
using UnityEngine;

public class RefFishSpawner : SYVIRIO.RefBaseData
{
    public GameMgr.FishType fishType;
    public int nameStringId; // 이름
    public string spritePath;
    public float maxSpeedPerFrame;
    public float[] size;
    public int baseScore;
    public float capsuleScale = 3.75f;
    public Vector2 scale = new Vector2(30, 30);
    public float mouthPos = 30;
    public BoidInitParameter flocking = new BoidInitParameter();

    public int eggCycleDay = 1;
}
