// Stand-in for Unity's UnityEngine.Assertions (GameMgr imports it; no assertion is called)
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
