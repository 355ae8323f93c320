/*
 * Holds serializable cheat settings: an apply flag, fish and plant counts, gacha ball limits, food
 * values and gold, defaulting to zero except those last three.
 */
using UnityEngine;

[System.Serializable]
public class GameCheatParameter
{
    public bool m_canApply;

    public int m_spawnFishID;
    public int m_initialFishCount;
    public int m_initialPlantCount;

    public int m_gachaFishBallMaxCount;
    public int m_gachaDecorationBallMaxCount;

    public int m_foodXP = 10;
    public int m_foodNutritiousValue = 10;
    public int m_gold = 10000;
}
