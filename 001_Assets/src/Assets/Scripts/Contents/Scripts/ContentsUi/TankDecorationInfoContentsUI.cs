/*
 * Fills a tank info entry with a decoration sprite and its count, shown with an x prefix, so 3
 * becomes x3.
 */
using UnityEngine;

public class TankDecorationInfoContentsUI : TankInfoContentsUI
{
	#region properties

	#endregion properties


	#region public variables

	public void SetContents(Sprite sprite, int count)
	{
		m_image.sprite = sprite ;
		m_countText.text = string.Format( "x{0}", count ) ;
	}




	#endregion public variables

	#region private variables
	
	[SerializeField]
	private UnityEngine.UI.Text m_countText = null ;
	
	#endregion
}
