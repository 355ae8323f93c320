/*
 * Runs a scratch-off overlay: enabling it pauses the game and shows a touch-blocking backdrop,
 * lets the player scratch while displaying the cleared percentage, then calls OnComplete, hides
 * itself and the backdrop, and unpauses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TankDirtyScratchUI : MonoBehaviour 
{
	#region properties

	public System.Action OnComplete{get; set; }

	#endregion


	#region private variables

	[SerializeField]
	private GameObject m_backImageForDontTouch = null ;

	[SerializeField]
	private UnityEngine.UI.Text m_text = null ;

	[SerializeField]
	private _2dxFX_Scratch m_fx = null ;

	#endregion

	#region `MonoBehaviour` functions

	void OnEnable()
	{
		StartCoroutine( CoOfflineScratch() ) ;
		m_backImageForDontTouch.gameObject.SetActive(true);
	}

	#endregion


	#region private function

	IEnumerator CoOfflineScratch()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.PauseAll = true ;

		m_fx.CanScratch = true ;
		// At Percent 0.42 the text shows 42; the loop ends once Percent reaches 0.7, checked once
		// per frame.
		while( m_fx.Percent < 0.7f )
		{
			m_text.text = string.Format("{0}", (int)(m_fx.Percent*100 )) ;
			yield return null ;
		}


		OnComplete() ;

		this.gameObject.SetActive(false);
		m_backImageForDontTouch.gameObject.SetActive(false);

		SYVIRIO.Singleton<GameMgr>.Instance.PauseAll = false ;
	}

	#endregion
}
