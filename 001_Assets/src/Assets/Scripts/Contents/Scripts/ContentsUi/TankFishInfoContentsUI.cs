/*
 * Shows one fish species entry with its adult sprite and its female and male counts, and keeps the
 * spawner so a click can send it upward to whichever parent handles OnFishInfo.
 */
using UnityEngine;

public class TankFishInfoContentsUI : TankInfoContentsUI
{
	#region properties

	#endregion properties


	#region public variables

	public void SetContents(RefFishSpawner refFishSpawner, int femaleCount, int maleCount)
	{
		m_refFishSpawner = refFishSpawner ;
		m_image.sprite = SYVIRIO.Singleton<GameMgr>.Instance.LoadAdultFishSprite( refFishSpawner ) ;
		m_femaleCountText.text = string.Format("x{0}", femaleCount ) ;
		m_maleCountText.text = string.Format("x{0}", maleCount ) ;
	}
	


	#endregion
	

	#region `MonoBehaviour` callback function

	public void OnClick()
	{
		// Sends the spawner stored by SetContents; before SetContents is called it is null.
		SendMessageUpwards( "OnFishInfo", m_refFishSpawner ) ;
	}





	#endregion


	#region private variables

	private RefFishSpawner m_refFishSpawner = null ;
	
	[SerializeField]
	private UnityEngine.UI.Text m_femaleCountText = null ;
	[SerializeField]
	private UnityEngine.UI.Text m_maleCountText = null ;

	#endregion
}
