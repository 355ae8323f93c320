using UnityEngine;

/// <summary>
/// Holds only inspector-set fields and defines no behavior of its own.
/// </summary>
public class InternetMallTabContents : SYVIRIO.TabContents
{
	#region private variables

	// 다른 몰은 새로 표시할 필요가 없고,
	// 기본 몰은 시간에 따라 새로 고침 해줘야 한다.
	[SerializeField]
	private UnityEngine.UI.Text m_refreshTimeText = null ;


	[SerializeField]
	private GameMgr.MallType m_mallType ;

	#endregion private variables
}
