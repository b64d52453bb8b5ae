// A plain stand-in for the Unity engine: only the members that src/ and the start use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, copies);
			foreach (Object clone in copies.Values)
			{
				for (Type type = clone.GetType(); type != null; type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = field.GetValue(clone) as Object;
						if (value != null && copies.ContainsKey(value))
						{
							field.SetValue(clone, copies[value]);
						}
					}
				}
			}
			copy.transform.SetParent(parent);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
		{
			// The copy keeps the original's name, while Unity's Instantiate names it with
			// "(Clone)" appended.
			GameObject copy = (GameObject)original.MemberwiseClone();
			copies[original] = copy;
			copy.components = new List<Component>();
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				copies[component] = clone;
				copy.components.Add(clone);
			}
			copy.transform.children = new List<Transform>();
			foreach (Transform child in original.transform.children)
			{
				copy.transform.children.Add(Copy(child.gameObject, copies).transform);
			}
			SceneManager.Objects.Add(copy);
			return copy;
		}

		// carried out at the frame's end
		public static void Destroy(Object obj)
		{
			// Only a component can go in this list: the frame's end casts each entry to Component,
			// so a GameObject passed here throws there. Unity instead destroys the object and its
			// children.
			SceneManager.Destroyed.Add(obj);
		}
	}

	public class GameObject: Object
	{
		internal List<Component> components = new List<Component>();

		// a UI scene: every object has a RectTransform
		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(RectTransform));
			SceneManager.Objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component: Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Behaviour: Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour: Behaviour
	{
	}

	public class Canvas: Behaviour
	{
	}

	public class Transform: Component, IEnumerable
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}

		public Transform Find(string name)
		{
			foreach (Transform child in children)
			{
				if (child.gameObject.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public void SetParent(Transform parent)
		{
			if (this.parent != null)
			{
				this.parent.children.Remove(this);
			}
			this.parent = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
		}

		public void SetAsFirstSibling()
		{
			parent.children.Remove(this);
			parent.children.Insert(0, this);
		}
	}

	public class RectTransform: Transform
	{
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}
	}

	// kept in one file, whose path is this setting
	public static class PlayerPrefs
	{
		public static string FilePath = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int tab = line.IndexOf('\t');
					prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return prefs;
		}

		static void Write(Dictionary<string, string> prefs)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pref in prefs)
			{
				lines.Add(pref.Key + "\t" + pref.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}

		public static void DeleteKey(string key)
		{
			Dictionary<string, string> prefs = Read();
			prefs.Remove(key);
			Write(prefs);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Mathf
	{
		// halves to even, as Unity documents
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}
	}

	public static class Screen
	{
		// no screen here
		public static void SetResolution(int width, int height, bool fullscreen)
		{
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		// set by the start, cleared at the frame's end
		public static KeyCode Pressed;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == Pressed;
		}
	}

	public static class Application
	{
		public static bool HasQuit;

		public static void Quit()
		{
			HasQuit = true;
		}

		// no browser here
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class SpaceAttribute: Attribute
	{
	}

	public class HeaderAttribute: Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
