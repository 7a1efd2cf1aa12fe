// Stand-in for the Unity engine: attributes, PlayerPrefs, Application, Time, Input, Resources, Debug and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// The engine services here are fixed or kept in memory: the device reports a 1280x720 screen,
	/// English, a LAN connection and no touches. Keys come from the console's `key` command,
	/// PlayerPrefs lives in a JSON file, and Resources serves the assets registered through Player.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
	public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public class ContextMenuItemAttribute : PropertyAttribute
	{
		public readonly string name, function;
		public ContextMenuItemAttribute(string name, string function) { this.name = name; this.function = function; }
	}
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	/// <summary>
	/// Async operations are finished at once, so a coroutine that yields one resumes on the next
	/// frame.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public class Time
	{
		internal static float _deltaTime, _time;
		internal static int _frameCount;
		internal static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float deltaTime { get { return _deltaTime; } }
		public static float time { get { return _time; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return _frameCount; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Polish = 27, Russian = 30, Spanish = 34, Unknown = 42 }

	public class Application
	{
		public static void Quit() { Player.quitRequested = true; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
	}

	public class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class SystemInfo
	{
		// Stable per machine; MMA_DEVICE_ID overrides it (several players on one machine).
		public static string deviceUniqueIdentifier
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("MMA_DEVICE_ID");
				if (!string.IsNullOrEmpty(env)) return env;
				uint h = 2166136261;
				foreach (char c in Environment.MachineName) h = unchecked((h ^ c) * 16777619);
				return "device-" + h.ToString("x8");
			}
		}
	}

	public class Ping
	{
		public Ping(string address) { ip = address; }
		public string ip { get; private set; }
		/// <summary>
		/// It reports done at once without sending anything, and it has no round-trip time as
		/// Unity's Ping does.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public class PlayerPrefs
	{
		public class Data
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Data data;

		static string FilePath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("MMA_PLAYERPREFS");
				return string.IsNullOrEmpty(env) ? "playerprefs.json" : env;
			}
		}

		static Data D
		{
			get
			{
				if (data == null)
				{
					// An unreadable file gives a warning and is replaced by empty data, which the
					// next Set then writes over.
					try { if (File.Exists(FilePath)) data = JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath)); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
					if (data == null) data = new Data();
				}
				return data;
			}
		}

		/// <summary>
		/// Every Set and DeleteKey rewrites the whole file at once, whereas Unity keeps changes in
		/// memory until Save or quit.
		/// </summary>
		static void Store() { File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true })); }

		static void Remove(string key) { D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key); }

		public static bool HasKey(string key) { return D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Store(); }
		public static void Save() { Store(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return D.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return D.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return D.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); D.ints[key] = value; Store(); }
		public static void SetFloat(string key, float value) { Remove(key); D.floats[key] = value; Store(); }
		public static void SetString(string key, string value) { Remove(key); D.strings[key] = value ?? ""; Store(); }
	}

	public class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// Registered assets (Player.AddResource) first; art that is not in the repo is a blank texture.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (assets.TryGetValue(path, out o) && o && systemTypeInstance.IsInstanceOfType(o)) return o;
			// Unity returns null for a missing path; here any Object or concrete Texture request
			// yields a new texture named after the last path segment.
			if (systemTypeInstance == typeof(Object) || typeof(Texture).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
			{
				Texture t = systemTypeInstance == typeof(Object) ? new Texture() : (Texture)Activator.CreateInstance(systemTypeInstance);
				t.name = path.Substring(path.LastIndexOf('/') + 1);
				return t;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (KeyValuePair<string, Object> kv in assets)
				if ((kv.Key == path || kv.Key.StartsWith(prefix)) && kv.Value && systemTypeInstance.IsInstanceOfType(kv.Value)) list.Add(kv.Value);
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class Texture : Object
	{
		public virtual int width { get { return 1; } }
		public virtual int height { get { return 1; } }
	}

	public class AudioClip : Object { }

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		internal Collider _collider;
		internal Vector3 _point;
		public Collider collider { get { return _collider; } }
		public Vector3 point { get { return _point; } }
	}

	public static class Physics
	{
		/// <summary>
		/// This always returns no hits, as no physics runs here.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { string id { get; } }
	public interface ILocalUser : IUserProfile { }
	public interface ISocialPlatform { ILocalUser localUser { get; } }
}

namespace AOT { internal static class Namespace { } }
