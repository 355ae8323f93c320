using UnityEngine;

namespace SYVIRIO
{
	// 탭이 보여주는 내용(Tab.Contents)의 바탕
	public class TabContents : MonoBehaviour
	{
	}
}
