// Stand-in for the Android device's Java side: every call is printed; the Unity activity,
// java.util.Locale and the push notification helper answer the calls the game makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string m_name;

		public AndroidJavaObject(string p_className, params object[] p_args)
		{
			m_name = p_className;
			Engine.Print("java", "new " + p_className + "(" + Format(p_args) + ")");
		}

		internal AndroidJavaObject(string p_name, bool p_silent)
		{
			m_name = p_name;
		}

		public void Call(string p_method, params object[] p_args)
		{
			Engine.Print("java", m_name + "." + p_method + "(" + Format(p_args) + ")");
		}

		public T Call<T>(string p_method, params object[] p_args)
		{
			object l_answer = Answer(p_method);
			Engine.Print("java", m_name + "." + p_method + "(" + Format(p_args) + ") -> " + Format(new object[] { l_answer }));
			// The answer comes from a fixed table in this stub, not from Java: a method it does
			// not know, or an answer of another type, gives default(T), where Unity calls the Java
			// method and returns its result.
			return l_answer is T ? (T)l_answer : default(T);
		}

		public T CallStatic<T>(string p_method, params object[] p_args)
		{
			object l_answer = p_method == "getDefault" ? new AndroidJavaObject(m_name + ".getDefault()", true) : null;
			Engine.Print("java", m_name + "." + p_method + "(" + Format(p_args) + ")");
			return l_answer is T ? (T)l_answer : default(T);
		}

		public T GetStatic<T>(string p_field)
		{
			object l_answer = new AndroidJavaObject(m_name + "." + p_field, true);
			return l_answer is T ? (T)l_answer : default(T);
		}

		/// <summary>
		/// Empty in this stub; Unity releases the Java reference here.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// What the device answers: the locale from the device settings, the app's package and
		/// version, and success for the game hall requests.
		/// </summary>
		private static object Answer(string p_method)
		{
			switch (p_method)
			{
				case "getLanguage":
					return Engine.language;
				case "getCountry":
					return Engine.country;
				case "getPackageName":
					return "com.example.matchstickpuzzles";
				case "getVersion":
					return "1.0";
				case "requestGameHallMethod":
					return true;
			}
			return null;
		}

		private static string Format(IEnumerable p_args)
		{
			List<string> l_parts = new List<string>();
			foreach (object l_arg in p_args)
			{
				if (l_arg == null)
					l_parts.Add("null");
				else if (l_arg is string)
					l_parts.Add("\"" + l_arg + "\"");
				else if (l_arg is AndroidJavaObject)
					l_parts.Add(((AndroidJavaObject)l_arg).m_name);
				else if (l_arg is IEnumerable)
					l_parts.Add("[" + Format((IEnumerable)l_arg) + "]");
				else if (l_arg is bool)
					l_parts.Add((bool)l_arg ? "true" : "false");
				else
					l_parts.Add(Convert.ToString(l_arg, CultureInfo.InvariantCulture));
			}
			return string.Join(", ", l_parts);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string p_className) : base(p_className, true)
		{
		}
	}
}
