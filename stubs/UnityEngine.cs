// Stand-in for the Unity engine: only what src/ and example/ call. GameObject runs a component's Awake
// and OnEnable as Unity does, and SendMessage calls a method by its name. AndroidJavaClass stands in for
// the app's Android plugin, the device's side: it logs each call, and CallStatic<T> answers what
// AndroidJavaClass.answers holds for the method, else default(T); only the host or a test fills it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Has an empty body in this stub, while Unity keeps the target alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject;

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class GameObject : Object
	{
		readonly List<MonoBehaviour> components = new List<MonoBehaviour> ();

		/// <summary>
		/// The name is ignored here, unlike Unity, which gives the new GameObject that name.
		/// </summary>
		public GameObject (string name)
		{
		}

		public T AddComponent<T> () where T : MonoBehaviour, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			invoke (component, "Awake", null);
			invoke (component, "OnEnable", null);
			return component;
		}

		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour component in components)
				received |= invoke (component, methodName, value);
			if (!received)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		static bool invoke (MonoBehaviour component, string methodName, object value)
		{
			MethodInfo method = component.GetType ().GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where (m => m.Name == methodName && m.GetParameters ().Length <= 1)
				.OrderBy (m => m.GetParameters ().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault ();
			if (method == null)
				return false;
			method.Invoke (component, method.GetParameters ().Length == 0 ? null : new [] { value });
			return true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		public static string GetString (string key, string defaultValue = "")
		{
			string value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float time
		{
			get { return (float) (DateTime.Now - Process.GetCurrentProcess ().StartTime).TotalSeconds; }
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable () ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>
		/// Only logs the URL in this stub, where Unity opens it on the device.
		/// </summary>
		public static void OpenURL (string url)
		{
			Debug.Log ("Application.OpenURL " + url);
		}
	}

	public class AndroidJavaClass : IDisposable
	{
		public static Dictionary<string, string> answers = new Dictionary<string, string> ();
		readonly string className;

		public AndroidJavaClass (string className)
		{
			this.className = className;
		}

		/// <summary>
		/// Only logs the call, with its arguments joined by ", ", where Unity calls the Java static
		/// method through JNI.
		/// </summary>
		public void CallStatic (string methodName, params object[] args)
		{
			Debug.Log (className + "." + methodName + "(" + string.Join (", ", args) + ")");
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			CallStatic (methodName, args);
			string answer;
			return answers.TryGetValue (methodName, out answer) ? (T) (object) answer : default (T);
		}

		public void Dispose ()
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Scene active;

		public static Scene GetActiveScene ()
		{
			return active;
		}

		public static void LoadScene (string sceneName)
		{
			active.name = sceneName;
		}
	}
}

namespace UnityEngine.UI
{
}
