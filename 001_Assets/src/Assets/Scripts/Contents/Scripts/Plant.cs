/*
 * Saved placement of one plant: spawner id, position, rotation, flip and scale, with growth
 * starting at 1.
 */
using UnityEngine;
using SYVIRIO;

/// <summary>
/// 식물(장식물) 데이터
/// </summary>
[System.Serializable]
public class Plant
{
    public int m_refPlantSpawnerId;
    public SerializableVector2 m_pos;
    public float m_angle;
    public bool m_flip;
    public float m_scale;
    public float m_growth = 1f;
}
