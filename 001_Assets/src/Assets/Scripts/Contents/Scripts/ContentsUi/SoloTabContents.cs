/*
 * Base for full-screen tabs: enabling pauses play and moves the tab into the shared solo
 * container, and disabling clears the pause. OnCloseContents reverses the move, hides the
 * container and returns the bottom tab bar to the previously active tab.
 */
using UnityEngine;

public class SoloTabContents : SYVIRIO.TabContents
{
	#region private functions
	
	// MonoBehaviour function
	protected void OnEnable()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.PauseAll = true ;

		m_soloContents.SetActive( true ) ;
		transform.SetParent( m_soloContents.transform ) ;
		
	}
	
	protected void OnDisable()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.PauseAll = false ;
	}


	// callback function
	public void OnCloseContents()
	{
		transform.SetParent( m_myTab.transform ) ;

		m_soloContents.SetActive( false ) ;

		m_bottomTabManager.SetActiveTab( m_myTab.PrevActivatedTab ) ;		
	}
	
	#endregion


	#region member variables

	[SerializeField]
	private GameObject m_soloContents = null ;

	[SerializeField]
	private SYVIRIO.Tab m_myTab = null ;

	[SerializeField]
	private SYVIRIO.TabManager m_bottomTabManager = null ;

	#endregion
}
