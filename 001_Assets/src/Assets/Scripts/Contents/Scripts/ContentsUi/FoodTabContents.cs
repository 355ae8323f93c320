/*
 * When enabled, sets the global game menu type to Food.
 */
using UnityEngine;

public class FoodTabContents : SYVIRIO.TabContents
{
	void OnEnable()
	{
		SYVIRIO.Singleton<GameMgr>.Instance.GameMenuType = GameMgr.MenuType.Food;
	}
}
