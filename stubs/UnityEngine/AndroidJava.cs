// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: reach Java-class stand-ins registered by class name
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject
	{
		static readonly Dictionary<string, Func<object[], object>> s_classes = new Dictionary<string, Func<object[], object>>();

		// 자바 쪽 객체 대신 쓰는 보통 C# 객체
		protected object m_object;

		AndroidJavaObject(object target) { m_object = target; }

		/// <summary>
		/// Unity builds a Java object through JNI; this stub instead calls the C# factory
		/// registered under className, and throws AndroidJavaException if nothing is registered.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { m_object = Find(className)(args); }

		#region host
		public static void Register(string className, Func<object[], object> create) { s_classes[className] = create; }

		// 자바 쪽 UnityPlayer.UnitySendMessage: 다음 프레임에 게임 오브젝트에 메시지를 보낸다
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			Application.RunNextFrame(() =>
			{
				GameObject go = GameObject.Find(gameObjectName);
				if (go == null)
					Debug.Log("SendMessage: object " + gameObjectName + " not found!");
				else
					go.SendMessage(methodName, message);
			});
		}
		#endregion

		protected static Func<object[], object> Find(string className)
		{
			Func<object[], object> create;
			if (!s_classes.TryGetValue(className, out create))
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return create;
		}

		public void Call(string methodName, params object[] args) { Invoke(m_object, methodName, BindingFlags.Instance, args); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(m_object, methodName, BindingFlags.Instance, args)); }

		protected static T Wrap<T>(object result)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && result != null && !(result is AndroidJavaObject))
				result = new AndroidJavaObject(result);
			return (T)result;
		}

		// 이름, 인자 개수와 형으로 공개 메서드를 찾는다
		protected static object Invoke(object target, string methodName, BindingFlags flags, object[] args)
		{
			args = args ?? new object[0];
			for (int i = 0; i < args.Length; ++i)
				if (args[i] is AndroidJavaObject)
					args[i] = ((AndroidJavaObject)args[i]).m_object;
			// Unity matches the Java method signature. This stub takes the first public C# method
			// whose name and argument count match and whose parameter types accept each argument's
			// runtime type.
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | flags))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != args.Length)
					continue;
				bool match = true;
				for (int i = 0; i < ps.Length && match; ++i)
					match = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
				if (match)
					return m.Invoke(flags == BindingFlags.Static ? null : target, args);
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		// 등록된 생성 함수에 null 을 넘겨 받은 객체의 형에서 정적 멤버를 찾는다
		public AndroidJavaClass(string className) : base(className, null) { }

		public T GetStatic<T>(string fieldName)
		{
			// Unity reads a Java static field. This stub reads a public static field, or failing
			// that a property, on the type of the object that the factory returned.
			Type type = m_object.GetType();
			FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f != null)
				return Wrap<T>(f.GetValue(null));
			PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (p == null)
				throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			return Wrap<T>(p.GetValue(null));
		}

		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(m_object, methodName, BindingFlags.Static, args)); }
	}
}
