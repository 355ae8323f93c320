/*
 * Solo tab that pauses play and marks the shop menu.
 */
using UnityEngine;

public class ShopTabContents : SoloTabContents
{
	void OnEnable()
	{
		base.OnEnable() ;

		SYVIRIO.Singleton<GameMgr>.Instance.GameMenuType = GameMgr.MenuType.Shop;
	
	}
}
