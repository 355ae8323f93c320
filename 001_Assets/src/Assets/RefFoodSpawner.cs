/*
 * Data record for a food type: sprite, text colour, hp, nutrition, scale.
 */
using UnityEngine;

public class RefFoodSpawner : SYVIRIO.RefBaseData
{
    public int maxFood = -1;
    public string spritePath;
    public Color textColor;
    public int hp = 1;
    public int nutritiousValue;
    public float scale = 1;
}
