/*
 * Saved per-fish state: DNA (default 16), generation starting at 1, XP, level, position, size,
 * gender, spawner and egg day.
 */
using UnityEngine;

[System.Serializable]
public class Fish
{
    public byte m_dna = 16;
    public int m_generation=1;
    public int m_xp = 0;
    public int m_level = 1;
    public SYVIRIO.SerializableVector2 m_pos;
    public float m_maxSize;
    public GameMgr.Gender m_gender;
    public int m_refFishSpawnerId;
    public int m_eggDay;
}
