// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject (no Unity, no phone here): calls are logged and do nothing; the locale plugin answers Engine.phoneCountry.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public void CallStatic(string methodName, params object[] args)
		{
			Log("CallStatic", methodName, args);
		}

		/// <summary>
		/// No Java runs here: typed calls return default(T) except the one locale query, unlike
		/// Unity, which returns the Java method's result.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log("CallStatic", methodName, args);
			if (className == "com.rabbit.localeInfo.LocaleInfo" && methodName == "GetLocale_Contry")
				return (T)(object)Engine.phoneCountry;
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			Log("GetStatic", fieldName, new object[0]);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			return default(T);
		}

		void Log(string kind, string member, object[] args)
		{
			Debug.Log("[Android] " + className + "." + kind + " " + member + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).className : a)) + ")");
		}
	}
}
