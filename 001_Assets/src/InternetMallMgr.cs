using System;
using SYVIRIO;

/// <summary>
/// 소포몰, 암거래몰 관리. 메뉴 Badge(CanParcelMall, CanBlackMall, CanFishMall) 설정
/// </summary>
[Serializable]
public class InternetMallMgr
{
	private InternetParcelMall m_parcelMall = new InternetParcelMall();
	private InternetMall m_blackMall = new InternetMall();

	public InternetParcelMall ParcelMall { get { return m_parcelMall; } }
	public InternetMall BlackMall { get { return m_blackMall; } }

	public void Refresh()
	{
		m_parcelMall.Refresh();
		m_blackMall.Refresh();
	}

	public void Check()
	{
		m_parcelMall.Check();
		m_blackMall.Check();

		TankUI tankUI = Singleton<GameMgr>.Instance.TankUI;
		tankUI.CanParcelMall = HaveNew(m_parcelMall);
		tankUI.CanBlackMall = HaveNew(m_blackMall);
		tankUI.CanFishMall = tankUI.Tank.Level >= 2;	// 수조 2레벨에서 풀림
	}

	// 아직 안 본 완료 상품이 있나
	private static bool HaveNew(InternetMall mall)
	{
		foreach (MallContents mallContents in mall.Achievements)
		{
			if (mallContents.IsDone && !mallContents.HaveRead)
			{
				return true;
			}
		}
		return false;
	}
}
