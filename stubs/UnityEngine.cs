// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ and example/ call,
// keeping plain state. Nothing is drawn or heard; sounds and URLs are written to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		bool destroyed;

		public string name { get; set; }

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		public static void Destroy(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				GameObject.all.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
			}
		}

		// The live, active objects of a type: GameObjects and the components on them.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method, public or not, on each component that has it, as the engine does. A method that
		// yields, such as Start, runs as a coroutine; coroutines go on after each Update.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object[] args = method?.GetParameters().Length > 0 ? new[] { value } : null;
				object result = method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine)
				{
					((MonoBehaviour)component).StartCoroutine(routine);
				}
				else if (methodName == "Update")
				{
					(component as MonoBehaviour)?.ResumeCoroutines();
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		// Runs the routine up to its first yield.
		internal void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				coroutines.Add(routine);
			}
		}

		// A routine waiting on an unfinished AsyncOperation stays where it is; the others run on to their
		// next yield, and those that end are dropped.
		internal void ResumeCoroutines()
		{
			coroutines.RemoveAll(routine => !(routine.Current is AsyncOperation operation && !operation.isDone) && !routine.MoveNext());
		}
	}

	public class Transform : Component
	{
		public Transform parent { get; set; }
		public Quaternion rotation { get; set; }
	}

	public struct Quaternion
	{
	}

	public struct Color32
	{
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("PlayOneShot: " + clip.name);
		}
	}

	public static class Resources
	{
		// An AudioClip for each .wav file under Resources/<path> beside the program.
		public static Object[] LoadAll(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(folder))
			{
				return new Object[0];
			}
			return Directory.GetFiles(folder, "*.wav", SearchOption.AllDirectories)
				.Select(file => new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = WavLength(file) })
				.ToArray();
		}

		// Seconds of sound: the size of the data chunk over the byte rate of the fmt chunk.
		static float WavLength(string file)
		{
			byte[] bytes = File.ReadAllBytes(file);
			int byteRate = 0;
			for (int i = 12; i + 8 <= bytes.Length;)
			{
				string id = Encoding.ASCII.GetString(bytes, i, 4);
				int size = BitConverter.ToInt32(bytes, i + 4);
				if (id == "fmt ")
				{
					byteRate = BitConverter.ToInt32(bytes, i + 16);
				}
				if (id == "data")
				{
					return (float)size / byteRate;
				}
				i += 8 + size + (size & 1);
			}
			return 0;
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	public static class Time
	{
		// Set by the host's frame loop.
		public static float deltaTime;
		public static int frameCount;
		public static float timeScale = 1;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum UserAuthorization
	{
		WebCam = 1,
	}

	public static class Application
	{
		// What the user allows when asked; the host or a test fills it. Each request asks anew, and nothing
		// is held until its answer comes, a frame later.
		public static readonly HashSet<UserAuthorization> grantedAuthorizations = new HashSet<UserAuthorization>();
		static readonly Dictionary<UserAuthorization, AsyncOperation> requests = new Dictionary<UserAuthorization, AsyncOperation>();

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
		{
			return requests[mode] = new AsyncOperation();
		}

		public static bool HasUserAuthorization(UserAuthorization mode)
		{
			return grantedAuthorizations.Contains(mode) && requests.TryGetValue(mode, out AsyncOperation request) && request.isDone;
		}
	}

	// Done from the frame after the one it began in.
	public class AsyncOperation
	{
		readonly int frame = Time.frameCount;

		public bool isDone => Time.frameCount > frame;
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Sprite : Object
	{
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
	}

	public class WebCamTexture : Texture
	{
		// This machine has no camera: one stand-in is listed, or none where the host or a test says so.
		public static WebCamDevice[] devices { get; set; } = { new WebCamDevice { name = "stand-in camera" } };

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
		}

		public string deviceName { get; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
