using UnityEngine;

namespace SYVIRIO
{
	// 하단 메뉴의 탭 하나: 자식 "Button"으로 눌리고, 활성화되면 Contents를 보인다
	public class Tab : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_contents;

		public GameObject Contents {
			get { return m_contents; }
		}

		// 이 탭이 활성화되기 전에 활성이던 탭
		public Tab PrevActivatedTab {
			get;
			set;
		}
	}
}
