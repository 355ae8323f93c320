/*
 * An empty component with no fields and no behaviour beyond its constructor.
 */
using UnityEngine;

public class ArrowUI : MonoBehaviour
{
	public ArrowUI()
	{
	}
}
