/*
 * Shows one tab's contents and hides all the others, recording the previous tab on a newly chosen
 * one. Reselecting the current tab leaves that record unchanged, and passing null hides every
 * tab's contents.
 */
using UnityEngine;

namespace SYVIRIO
{
	// 탭 묶음: 한 번에 한 탭의 내용만 보인다
	public class TabManager : MonoBehaviour
	{
		[SerializeField]
		private Tab[] m_tabs;

		private Tab m_curActiveTab;

		public Tab[] Tabs {
			get { return m_tabs; }
		}

		public Tab CurActiveTab {
			get { return m_curActiveTab; }
		}

		public void SetActiveTab(Tab tab)
		{
			if (tab != m_curActiveTab) {
				if (tab != null)
					tab.PrevActivatedTab = m_curActiveTab;
				m_curActiveTab = tab;
			}

			foreach (Tab each in m_tabs) {
				if (each != tab)
					each.Contents.SetActive(false);
			}
			if (tab != null)
				tab.Contents.SetActive(true);
		}
	}
}
