// Stand-in for Firebase Analytics: events are written to the console.
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public string Name;
		public string Value;

		public Parameter(string parameterName, string parameterValue)
		{
			Name = parameterName;
			Value = parameterValue;
		}
	}

	public static class FirebaseAnalytics
	{
		public const string EventSelectContent = "select_content";
		public const string ParameterItemName = "item_name";

		public static void LogEvent(string name)
		{
			Debug.Log("FirebaseAnalytics:" + name);
		}

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		/// <summary>
		/// Here the parameters only join one log line; Firebase uploads them with the event.
		/// </summary>
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			string text = "FirebaseAnalytics:" + name;
			foreach (Parameter p in parameters)
				text += " " + p.Name + "=" + p.Value;
			Debug.Log(text);
		}
	}
}
