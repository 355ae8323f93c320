/*
 * Base for tank info entries, holding the image that subclasses fill.
 */
using UnityEngine;

public class TankInfoContentsUI : MonoBehaviour 
{
	[SerializeField]
	protected UnityEngine.UI.Image m_image = null;
}
