/*
 * Connects a Unity game to an Android Java plugin. Init creates the plugin object and passes it
 * this GameObject's name, which lets the Java side call the private message handlers by name. Each
 * request method stores a callback in a field and calls into the plugin. The matching handler
 * reads the JSON id, invokes the stored callback and clears it. plugIn is null until Init runs, so
 * every other plugin call depends on Init running first. One instance survives scene loads and is
 * reachable through Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace FenvoVo
{
	public class FenvoVoSDKMgr : MonoBehaviour {
		[Serializable]
		public enum CoinType { JCoin=0, JCoinGift=1, CCoin=3, CCoinGift=4 };

		[Serializable]
		public enum ProductType { Consumable = 0, Subscribed = 1, Permanent = 2 };

		[Serializable]
		public class ProductDetail
		{
			public string ProductCode;
			public string ProductName;
			public CoinType JCCoinType;
			public short Price;
			public ProductType ProductType;
			public int ProductGenericValue;
			public string PriceDesc;
		};
		private AndroidJavaObject plugIn;

		/// <summary>
		/// The first instance sets the static flag and ins and is kept across scene loads. Any
		/// later copy, such as one from reloading a scene that holds this object, destroys its own
		/// GameObject, so Instance keeps pointing at the first.
		/// </summary>
		void Awake()
		{
			if (!created)
			{ 
				DontDestroyOnLoad(this.gameObject);
				created = true;
				ins = this;
			}
			else
			{
				Destroy(this.gameObject);
			}
		}

		/// <summary>
		/// These values match the id field in incoming JSON. Ids are cast without a range check, so
		/// an unknown id falls to each handler's default case.
		/// </summary>
		private enum WebViewMessage{CancelWebView=1, AuthSuccess=2, AuthFailure=3, Logout=4,
									PurchaseProductBeginSuccess=5, PurchaseProductBeginFailure=6,
									GetProducts=7};

		/// <summary>
		/// Every message is first parsed as this type to read only id. Messages with payloads are
		/// then parsed again from the same string as a subclass.
		/// </summary>
		[Serializable]
		private class HeadProtocol 
		{ 
			public int id; 
		};

		[Serializable]
		private class CancelWebViewProtocol : HeadProtocol{};

		[Serializable]
		private class AuthSuccessProtocol : HeadProtocol{};

		[Serializable]
		private class AuthFailureProtocol : HeadProtocol{};

		[Serializable]
		private class LogoutProtocol : HeadProtocol{};

		[Serializable]
		private class PurchaseSuccessProtocol : HeadProtocol
		{ 
			public string invoiceId;
		}

		[Serializable]
		private class PurchaseFailureProtocol : HeadProtocol{};

		[Serializable]
		private class GetProductsProtocol : HeadProtocol
		{ 
			public ProductDetail[] products;
		}

		public Action OnAuthFailure
		{
			get;
			set;
		}

		/// <summary>
		/// Only AuthSuccess reports true, and it fetches the token from the plugin synchronously.
		/// Logout leaves callbackLogin pending. Any other id, including CancelWebView, reports
		/// (false, null).
		/// </summary>
		private void AuthMessage(string message)
		{
			Debug.Log( "AuthMessage:" + message);
			HeadProtocol headProtocol = JsonUtility.FromJson<HeadProtocol>(message);
			switch( (WebViewMessage)headProtocol.id)
			{
			case WebViewMessage.AuthSuccess:
				if( callbackLogin != null)
					callbackLogin( true, GetToken());

				callbackLogin = null;
				break;
			case WebViewMessage.Logout:
				break;
			default:
				if( callbackLogin != null)
					callbackLogin( false, null);

				callbackLogin = null;
				break;
			}
		}

		private void PurchaseMessage(string message)
		{
			Debug.Log( "PurchaseMessage:" + message);
			HeadProtocol headProtocol = JsonUtility.FromJson<HeadProtocol>(message);
			switch( (WebViewMessage)headProtocol.id)
			{
			case WebViewMessage.PurchaseProductBeginSuccess:
				PurchaseSuccessProtocol purchaseSuccessProtocol = JsonUtility.FromJson<PurchaseSuccessProtocol>(message); 

				if( callbackPurchase != null)
					callbackPurchase( true, purchaseSuccessProtocol.invoiceId);

				callbackPurchase = null;
				break;
			case WebViewMessage.PurchaseProductBeginFailure:

				if( callbackPurchase != null)
					callbackPurchase( false, null);

				callbackPurchase = null;
				break;
			case WebViewMessage.GetProducts:
				GetProductsProtocol getProductsProtocol = JsonUtility.FromJson<GetProductsProtocol>(message); 

				if( callbackGetProducts != null)
				{
					Dictionary<string, ProductDetail> dic = new Dictionary<string, ProductDetail>();
					// Dictionary.Add throws on a duplicate or null ProductCode. In that case the
					// callback is not invoked and callbackGetProducts is not cleared.
					foreach( ProductDetail product in getProductsProtocol.products)
					{
						dic.Add( product.ProductCode, product);
					}
					callbackGetProducts(true, dic);
				}

				callbackGetProducts = null;
				break;
			// An auth failure fails both the pending purchase and the product request, then raises
			// OnAuthFailure.
			case WebViewMessage.AuthFailure:
				if( callbackPurchase != null)
					callbackPurchase( false, null);

				callbackPurchase = null;

				if( callbackGetProducts != null)
					callbackGetProducts(false, null);

				callbackGetProducts = null;

				if( OnAuthFailure != null)
					OnAuthFailure();
				break;
			// Other ids, such as CancelWebView, fail only the purchase callback and leave a
			// pending GetProducts callback in place.
			default:
				if( callbackPurchase != null)
					callbackPurchase( false, null);

				callbackPurchase = null;
				break;
			}
		}

		private void SupportMessage(string message)
		{
			Debug.Log( "SupportMessage:" + message);
			HeadProtocol headProtocol = JsonUtility.FromJson<HeadProtocol>(message);
			switch( (WebViewMessage)headProtocol.id)
			{
			case WebViewMessage.AuthFailure:
				if( OnAuthFailure != null)
					OnAuthFailure();
				break;

			}
		}

		/// <summary>
		/// Any message clears the intro callback, whatever its content.
		/// </summary>
		private void IntroLogoMessage(string message)
		{
			if( callbackIntroLogo != null) 
				callbackIntroLogo();

			callbackIntroLogo = null;
		}

		private Action<bool, string> callbackLogin;
		private Action<bool, string> callbackPurchase;
		private Action<bool, Dictionary<string,ProductDetail>> callbackGetProducts;
		private Action callbackIntroLogo;
		private static bool created = false;

		public void Init( int serviceCode, bool isSandBoxMode, bool autoCheckLatestAppVersion)
		{
			plugIn = new AndroidJavaObject("com.fenvovo.unityplugin.FenvoVoUnityPlugIn");
			plugIn.Call("init", serviceCode, isSandBoxMode, autoCheckLatestAppVersion, this.gameObject.name);
		}

		/// <summary>
		/// Calling this again before a reply replaces the stored callback, so the earlier one never
		/// fires. The same holds for every request method.
		/// </summary>
		public void OpenLoginWebView( Action<bool, string> callback)  //in case of logining failure, it will be returned null
		{
			plugIn.Call("openLoginWebView");

			callbackLogin = callback;
		}

		public void OpenIntroLogoWebView( Action callback)  
		{
			callbackIntroLogo = callback;
			plugIn.Call("openIntroLogo");
		}

		public void OpenSupportWebView()
		{
			plugIn.Call("openSupportWebView");
		}

		public bool IsLogin()
		{
			return plugIn.Call<bool>("isLogin");
		}

		public void Logout()
		{
			plugIn.Call("logout");
		}

		public string GetToken()
		{
			return plugIn.Call<string>("getToken");
		}

		public void GetProducts(Action<bool, Dictionary<string,ProductDetail>> callback)
		{
			callbackGetProducts = callback;
			plugIn.Call("getProducts");
		}

		public void OpenPurchaseProductBeginWebView( string productCode, Action<bool, string> callback)
		{
			callbackPurchase = callback;
			plugIn.Call("openPurchaseProductBeginWebView", productCode);
		}
		/// <summary>
		/// Assigned by the first Awake and null before it.
		/// </summary>
		private static FenvoVoSDKMgr ins = null;
		public static FenvoVoSDKMgr Instance
		{
			get{ return ins;}
		}
	}
}
