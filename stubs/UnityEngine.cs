// Stand-in for the Unity engine: the members that the game calls, a scene of live objects and a
// frame loop (Application.Run) that plays the engine's part. No rendering, physics or audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// A copy of a Transform with its named children and its renderer.
		public static Object Instantiate(Object original)
		{
			// Unlike Unity, which clones any object with all its components, this stub accepts
			// only a Transform and copies only names, positions, renderers and children.
			return Copy((Transform)original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Transform copy = Copy((Transform)original, null);
			// The rotation is ignored here, while Unity applies it to the copy.
			copy.position = position;
			return copy;
		}

		static Transform Copy(Transform original, Transform parent)
		{
			GameObject copy = new GameObject(original.gameObject.name);
			copy.transform.position = original.position;
			copy.transform.parent = parent;
			if (original.renderer != null)
			{
				copy.AddComponent<Renderer>().material = original.renderer.material;
			}
			foreach (Transform child in original.children)
			{
				Copy(child, copy.transform);
			}
			return copy.transform;
		}

		public static void DestroyImmediate(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			// Unity also destroys the components and calls OnDestroy, and it accepts a component
			// as well. Here a GameObject and its descendants only leave the scene list.
			GameObject.scene.Remove(gameObject);
			foreach (Transform child in gameObject.transform.children)
			{
				DestroyImmediate(child.gameObject);
			}
		}
	}

	public class GameObject : Object
	{
		// The live objects of the scene, in the order they were made.
		public static List<GameObject> scene = new List<GameObject>();
		public string name;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.components.OfType<Renderer>().FirstOrDefault(); } }
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	// Save writes the values to PlayerPrefs.txt in the working directory, one "key=value" a line.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, int>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] pair = line.Split('=');
						values[pair[0]] = int.Parse(pair[1]);
					}
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
		}

		/// <summary>
		/// Unity also writes the preferences on quit. Here SetInt changes only memory, and only
		/// Save writes the file.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(file, Values().Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			// NextDouble never returns 1, so max is never returned, though Unity's float Range can
			// return it.
			return min + (float)random.NextDouble() * (max - min);
		}

		// max is excluded.
		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}
	}

	public enum KeyCode
	{
		Return, Escape, Space, Period, Equals, Minus,
		UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D,
		Keypad1, Keypad3, Keypad4, Keypad6, Keypad8, Alpha1, Alpha3, Alpha4, Alpha6, Alpha8,
		LeftShift, RightShift, LeftAlt, RightAlt, LeftControl, RightControl
	}

	// The keys of the current frame are both down and held.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}
	}

	public static class Application
	{
		static bool quitting;

		public static void Quit()
		{
			quitting = true;
		}

		// Awake on every MonoBehaviour of the scene, then Start on each, then Update on each once
		// with no key down and once per line of key names; OnDestroy on each at the end of input
		// or after Quit.
		public static void Run(TextReader lines)
		{
			quitting = false;
			List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			Send(behaviours, "Awake");
			Send(behaviours, "Start");
			string line = "";
			while (line != null)
			{
				Input.keys.Clear();
				foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					KeyCode key;
					if (char.IsLetter(word[0]) && Enum.TryParse(word, true, out key))
						Input.keys.Add(key);
				}
				Send(behaviours, "Update");
				line = quitting ? null : lines.ReadLine();
			}
			Send(behaviours, "OnDestroy");
			GameObject.scene.Clear();
		}

		static void Send(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	// Main.LoadExternalSound's types; nothing starts it.
	public class WWW
	{
		public bool isDone;
		public AudioClip audioClip;

		/// <summary>
		/// The url is ignored and nothing loads, so isDone stays false, unlike Unity's WWW, which
		/// downloads.
		/// </summary>
		public WWW(string url)
		{
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class WaitForEndOfFrame
	{
	}
}
