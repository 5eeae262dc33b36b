// Stands in for Unity's services: Debug, PlayerPrefs, Application, Screen, Input, GUI, Resources and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Host.Logs.Add(line);
			Console.Error.WriteLine(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		public static void LogException(Exception exception)
		{
			Host.Exceptions.Add(exception);
			Write("Exception: ", exception);
		}
	}

	/// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return s_prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_prefs[key] = value; }
		public static void SetFloat(string key, float value) { s_prefs[key] = value; }
		public static void SetString(string key, string value) { s_prefs[key] = value; }
		public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
		public static void DeleteAll() { s_prefs.Clear(); }
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		/// The folder that holds the shipped Resources/.
		public static string dataPath { get; set; }
		public static string loadedLevelName { get; private set; }
		/// <summary>
		/// Always false in this stub, whereas Unity gives true while the game runs inside the
		/// Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get; internal set; }

		internal static void Reset()
		{
			dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
			loadedLevelName = "";
			systemLanguage = SystemLanguage.English;
		}

		static Application()
		{
			Reset();
		}

		/// Records the level; at the end of the frame the current scene's objects are destroyed, and the host makes the
		/// next scene's.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("LoadLevel " + name);
			Host.s_loadLevel = true;
		}

		/// <summary>
		/// Unity loads the scene at that build index; this stub only records the number's text as
		/// the level name.
		/// </summary>
		public static void LoadLevel(int index)
		{
			LoadLevel(index.ToString());
		}

		/// <summary>
		/// Only logged here; Unity opens the URL, for a web address in the default browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;

		/// <summary>
		/// The fullscreen argument is ignored in this stub.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum TouchPhase { Began, Stationary, Ended }

	public enum KeyCode { A, B }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}
	}

	/// Set by the host: touches stay until changed; a button or key press lasts one frame.
	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		internal static readonly HashSet<int> s_mouseDown = new HashSet<int>();
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static bool GetMouseButtonDown(int button) { return s_mouseDown.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		internal static void EndFrame()
		{
			s_mouseDown.Clear();
			s_keysDown.Clear();
		}

		internal static void Reset()
		{
			s_touches = new Touch[0];
			EndFrame();
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
	}

	/// Keeps what OnGUI draws in the current frame; no button is ever pressed.
	public static class GUILayout
	{
		internal static readonly List<string> s_drawn = new List<string>();
		public static IList<string> drawn { get { return s_drawn; } }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }

		public static bool Button(string text)
		{
			s_drawn.Add(text);
			return false;
		}
	}

	public static class Resources
	{
		/// Every live object of the type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Host.s_objects.FindAll(o => !o.m_destroyed && type.IsInstanceOfType(o)).ToArray();
		}
	}

	/// A real HTTP GET, through the proxy that the http_proxy setting names; fetched at once, so it is done when
	/// yielded.
	public sealed class WWW
	{
		public readonly string url;
		public readonly byte[] bytes = new byte[0];
		public readonly string error;

		public WWW(string url)
		{
			this.url = url;
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			HttpClientHandler handler = new HttpClientHandler();
			handler.UseProxy = !string.IsNullOrEmpty(proxy);
			handler.Proxy = handler.UseProxy ? new WebProxy(proxy) : null;
			try
			{
				using (HttpClient client = new HttpClient(handler))
				{
					client.Timeout = TimeSpan.FromSeconds(5);
					HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
					{
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					}
					else
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone { get { return true; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public AudioClip audioClip { get { return GetAudioClip(true); } }

		/// <summary>
		/// All three arguments are ignored and the downloaded bytes are never decoded: the clip
		/// carries only the URL's file name, whereas Unity builds the clip from the audio data.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream = false, AudioType audioType = AudioType.UNKNOWN)
		{
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileName(url);
			return clip;
		}
	}
}
