// Stand-in for the FenvoVo Android plug-in (Java class com.fenvovo.unityplugin.FenvoVoUnityPlugIn).
using System;
using UnityEngine;

namespace com.fenvovo.unityplugin
{
	// Answers through UnitySendMessage as FenvoVoSDKMgr's handlers expect; billing always answers unpaid.
	public class FenvoVoUnityPlugIn
	{
		// the Java side keeps its state across plug-in objects (TitleUI inits a new one each time)
		private static string s_gameObjectName;
		private static string s_token;
		private static bool s_login;

		public static void Register()
		{
			AndroidJavaObject.Register("com.fenvovo.unityplugin.FenvoVoUnityPlugIn", args => new FenvoVoUnityPlugIn());
		}

		private static void Send(string method, string json)
		{
			AndroidJavaObject.UnitySendMessage(s_gameObjectName, method, json);
		}

		public void init(int serviceCode, bool isSandBox, bool autoCheckLatestAppVersion, string gameObjectName)
		{
			s_gameObjectName = gameObjectName;
			Debug.Log("FenvoVo init serviceCode:" + serviceCode + " sandbox:" + isSandBox);
		}

		public void openIntroLogo()
		{
			Send("IntroLogoMessage", "{}");
		}

		// the one local FenvoVo user signs in at once; its token stays the same for the run
		public void openLoginWebView()
		{
			if (s_token == null)
				s_token = Guid.NewGuid().ToString("N");
			s_login = true;
			Send("AuthMessage", "{\"id\":2}");
		}

		public void openSupportWebView()
		{
			Debug.Log("FenvoVo support web view");
		}

		public bool isLogin()
		{
			return s_login;
		}

		public void logout()
		{
			s_login = false;
		}

		public string getToken()
		{
			return s_login ? s_token : null;
		}

		public void getProducts()
		{
			Send("PurchaseMessage", "{\"id\":7,\"products\":[]}");
		}

		// billing answers unpaid: PurchaseProductBeginFailure
		public void openPurchaseProductBeginWebView(string productCode)
		{
			Debug.Log("FenvoVo purchase " + productCode + ": unpaid");
			Send("PurchaseMessage", "{\"id\":6}");
		}
	}
}
