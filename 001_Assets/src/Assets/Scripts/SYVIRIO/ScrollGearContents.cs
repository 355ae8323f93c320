using UnityEngine;

namespace SYVIRIO
{
	// 기어처럼 골라 가운데에 두는 스크롤: 고른 항목을 꾸미기 편집기의 OnChooseItem(int, GameObject)에 알린다
	public class ScrollGearContents : ScrollContents
	{
		public void OnClickItem(int idx)
		{
			GameObject obj = m_objs[idx];
			Vector3 pos = m_scrollRect.content.localPosition;
			m_scrollRect.content.localPosition = new Vector3(-obj.transform.localPosition.x, pos.y, pos.z);

			GetComponentInParent<DecorationEditorUI>().OnChooseItem(idx, obj);
		}

		// 항목(DecorationProfileUI)의 토글이 켜지면 그 항목을 고른다
		void OnSelectDecorationProfileUI(DecorationProfileUI ui)
		{
			if (ui.Selected)
				OnClickItem(m_objs.IndexOf(ui.gameObject));
		}
	}
}
