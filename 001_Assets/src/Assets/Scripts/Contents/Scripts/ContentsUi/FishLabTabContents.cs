/*
 * When enabled, runs base setup, then marks the menu as FishLab.
 */
using UnityEngine;

public class FishLabTabContents : SoloTabContents
{
	void OnEnable()
	{
		base.OnEnable() ;

		SYVIRIO.Singleton<GameMgr>.Instance.GameMenuType = GameMgr.MenuType.FishLab ;
	}
}
