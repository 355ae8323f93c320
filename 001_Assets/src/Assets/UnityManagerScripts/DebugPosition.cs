/*
 * Mirrors the transform's world and local positions into serialized fields each frame for
 * Inspector viewing.
 */
using UnityEngine;

public class DebugPosition : MonoBehaviour 
{
    [SerializeField]
    private Vector3 m_worldPos;

    [SerializeField]
    private Vector3 m_localPos;

	void Update () 
    {
        m_worldPos = transform.position;
        m_localPos = transform.localPosition;
	}
}
