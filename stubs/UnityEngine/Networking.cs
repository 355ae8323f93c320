// Stand-in for Unity's UnityWebRequest, DownloadHandler, WWW and WWWForm: requests go to in-process servers registered by host name
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
	// 호스트 전용: 등록된 서버가 요청을 받는다. 반환값은 HTTP 상태 코드
	public delegate long StandInServer(string path, Dictionary<string, string> form, byte[] body, out byte[] response);

	public class DownloadHandler
	{
		internal DownloadHandler(byte[] data) { this.data = data; }

		public byte[] data { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly Dictionary<string, StandInServer> s_servers = new Dictionary<string, StandInServer>(StringComparer.OrdinalIgnoreCase);

		readonly string m_url;
		readonly Dictionary<string, string> m_form;

		UnityWebRequest(string url, Dictionary<string, string> form) { m_url = url; m_form = form; }

		public static void RegisterHost(string host, StandInServer server) { s_servers[host] = server; }

		public static UnityWebRequest Post(string url, WWWForm formData) { return new UnityWebRequest(url, new Dictionary<string, string>(formData.m_fields)); }

		public bool isError { get; private set; }
		public long responseCode { get; private set; }
		public DownloadHandler downloadHandler { get; private set; }

		// 등록된 서버가 바로 답하므로 이미 끝난 작업을 돌려준다
		public AsyncOperation Send()
		{
			byte[] response;
			responseCode = Route(m_url, m_form, null, out response);
			isError = responseCode == 0;
			downloadHandler = new DownloadHandler(response);
			return new AsyncOperation { isDone = true };
		}

		public void Dispose() { }

		// 등록된 호스트가 없으면 연결할 수 없는 네트워크처럼 0 을 돌려준다
		internal static long Route(string url, Dictionary<string, string> form, byte[] body, out byte[] response)
		{
			Uri uri;
			StandInServer server;
			response = new byte[0];
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !s_servers.TryGetValue(uri.Host, out server))
				return 0;
			long code = server(uri.AbsolutePath.TrimStart('/'), form, body, out response);
			if (response == null)
				response = new byte[0];
			return code;
		}
	}
}

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value) { m_fields[fieldName] = value; }
		public void AddField(string fieldName, int i) { m_fields[fieldName] = i.ToString(); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// The headers argument is ignored, unlike Unity's WWW, which sends them with the request.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			byte[] response;
			long code = UnityWebRequest.Route(url, null, postData, out response);
			bytes = response;
			if (code == 0)
				error = "Cannot resolve destination host";
			else if (code >= 400)
				error = code + " Error";
		}

		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string error { get; private set; }
		/// <summary>
		/// isDone is always true because Route answers inside the constructor, whereas Unity's WWW
		/// downloads in the background.
		/// </summary>
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }
	}
}
