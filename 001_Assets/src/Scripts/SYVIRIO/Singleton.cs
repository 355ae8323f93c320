/*
 * Gives one shared instance per T, created when the static field is initialised and returned by
 * Instance.
 */
using UnityEngine;

namespace SYVIRIO
{
	public class Singleton<T> where T : class, new ()
	{
		private static readonly T ins = new T ();

		public static T Instance {
			get {
				return ins;
			}
		}
	}

}
