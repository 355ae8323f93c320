/*
 * Data record for a plant type: sprite and blooming time.
 */
using UnityEngine;

public class RefPlantSpawner : SYVIRIO.RefBaseData
{
    public string spritePath;
    public float flowerBloomingTime = 5;
}
