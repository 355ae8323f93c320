/*
 * Marks the menu as void whenever this tab is enabled.
 */
using UnityEngine;

public class VoidTabContents : SYVIRIO.TabContents 
{
	#region `MonoBehaviour` functions
	
	void OnEnable()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.GameMenuType = GameMgr.MenuType.Void ;
	}
	
	#endregion
}
