// Stand-in for the JCGS game server (gs.fenvovo.com, gsdev.fenvovo.com), in process, data in memory.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

namespace JCGS
{
	// Accounts linked to SNS tokens, one saved game each; billing answers unpaid.
	public class JCGSServer
	{
		private const int Ok = 0, NoData = 1, BadToken = 2, Unpaid = 3, SavedWithGoogle = -2;
		private const string GooglePlayService = "1";	// (int)ThirdParty.SNSType.GooglePlayService

		private class Account
		{
			public byte[] SavedData;
			public DateTime LastAccessTime;
			public bool Google;	// its game data is kept by Google saved games until it saves here
		}

		private readonly Dictionary<string, string> m_links = new Dictionary<string, string>();	// "SNSType:SNSToken" -> AccessToken
		private readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();

		// the sandbox and the live server, each with its own accounts
		public static void Register()
		{
			UnityWebRequest.RegisterHost("gsdev.fenvovo.com", new JCGSServer().Handle);
			UnityWebRequest.RegisterHost("gs.fenvovo.com", new JCGSServer().Handle);
		}

		public long Handle(string path, Dictionary<string, string> form, byte[] body, out byte[] response)
		{
			object answer;
			switch (path)
			{
			case "api/v1/linksns": answer = LinkSNS(form); break;
			case "api/v1/hasGameData": answer = HasGameData(form); break;
			case "api/v1/loadGameData": answer = LoadGameData(form); break;
			case "api/v1/saveGameData": answer = SaveGameData(body); break;
			case "api/v1/purchaseCommit": answer = new { ReturnValue = Unpaid }; break;
			case "api/v1/getSubscribedProducts": answer = GetSubscribedProducts(form); break;
			default:
				response = Encoding.UTF8.GetBytes("Not Found");
				return 404;
			}
			response = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
			return 200;
		}

		private static string Field(Dictionary<string, string> form, string key)
		{
			string value;
			return form != null && form.TryGetValue(key, out value) && value != "" ? value : null;
		}

		private Account Find(string accessToken)
		{
			Account account;
			return accessToken != null && m_accounts.TryGetValue(accessToken, out account) ? account : null;
		}

		// one account per (SNSType, SNS token); a pair not seen yet joins the account of the AccessToken sent, or a new one
		private object LinkSNS(Dictionary<string, string> form)
		{
			string snsType = Field(form, "SNSType"), snsToken = Field(form, "SNSTokenKey"), accessToken = Field(form, "AccessToken");
			if (snsType == null || snsToken == null || (accessToken != null && Find(accessToken) == null))
				return new { ReturnValue = BadToken };
			string key = snsType + ":" + snsToken, linked;
			if (m_links.TryGetValue(key, out linked))
				accessToken = linked;
			else
			{
				if (accessToken == null)
				{
					accessToken = Guid.NewGuid().ToString("N");
					m_accounts[accessToken] = new Account();
				}
				m_links[key] = accessToken;
			}
			m_accounts[accessToken].LastAccessTime = DateTime.Now;
			m_accounts[accessToken].Google |= snsType == GooglePlayService;
			return new { ReturnValue = Ok, AccessToken = accessToken };
		}

		private object HasGameData(Dictionary<string, string> form)
		{
			Account account = Find(Field(form, "AccessToken"));
			if (account == null)
				return new { ReturnValue = BadToken };
			return new { ReturnValue = account.SavedData != null ? Ok : account.Google ? SavedWithGoogle : NoData };
		}

		private object LoadGameData(Dictionary<string, string> form)
		{
			Account account = Find(Field(form, "AccessToken"));
			if (account == null)
				return new { ReturnValue = BadToken };
			if (account.SavedData == null)
				return new { ReturnValue = NoData };
			return new { ReturnValue = Ok, GameData = new { SavedData = account.SavedData, LastAccessTime = account.LastAccessTime } };
		}

		private object SaveGameData(byte[] body)
		{
			JObject req = body != null ? JObject.Parse(Encoding.UTF8.GetString(body)) : new JObject();
			Account account = Find((string)req["AccessToken"]);
			if (account == null)
				return new { ReturnValue = BadToken };
			JToken data = req["GameData"];
			if (data == null || data.Type == JTokenType.Null)
				return new { ReturnValue = NoData };
			account.SavedData = data.ToObject<byte[]>();
			account.LastAccessTime = DateTime.Now;
			return new { ReturnValue = Ok };
		}

		// nothing subscribed
		private object GetSubscribedProducts(Dictionary<string, string> form)
		{
			if (Find(Field(form, "AccessToken")) == null)
				return new { ReturnValue = BadToken };
			return new { ReturnValue = Ok, Products = new object[0] };
		}
	}
}
