using UnityEngine;

#pragma warning disable 0414

using SYVIRIO;

/// <summary>
/// 달팽이 데이터
/// </summary>
[System.Serializable]
public class Snail
{
    public SerializableVector2 m_pos;
    public int m_refSpawnerId;
}
