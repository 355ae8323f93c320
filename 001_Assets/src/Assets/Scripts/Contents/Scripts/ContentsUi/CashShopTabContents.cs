/*
 * Solo tab that pauses play and marks the cash shop menu.
 */
using UnityEngine;

public class CashShopTabContents : SoloTabContents
{
	void OnEnable()
	{
		base.OnEnable() ;

		SYVIRIO.Singleton<GameMgr>.Instance.GameMenuType = GameMgr.MenuType.CashShop ;
	}
}
