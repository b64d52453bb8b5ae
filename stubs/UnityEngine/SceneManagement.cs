// A plain stand-in for the Unity engine's scenes and its frame: only the members that src/ and the start use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// each scene's builder, registered by the start
		public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		// the scene's objects, in the order they were made
		public static List<GameObject> Objects = new List<GameObject>();

		internal static List<Object> Destroyed = new List<Object>();
		static HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();
		static List<IEnumerator> Waiting = new List<IEnumerator>();
		static int SceneToLoad = -1;

		// carried out at the frame's end
		public static void LoadScene(int sceneBuildIndex)
		{
			SceneToLoad = sceneBuildIndex;
		}

		// One frame: Start where it is due, Update, then the frame's end. True when it built a scene.
		public static bool RunFrame()
		{
			// Disabled behaviours get Start and Update too; Unity calls neither on them.
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (Started.Add(behaviour))
				{
					Resume(Call(behaviour, "Start") as IEnumerator);
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				Call(behaviour, "Update");
			}

			List<IEnumerator> waiting = Waiting;
			Waiting = new List<IEnumerator>();
			foreach (IEnumerator routine in waiting)
			{
				Resume(routine);
			}
			foreach (Object obj in Destroyed)
			{
				// A GameObject passed to Destroy throws here; Unity destroys it.
				Component component = (Component)obj;
				component.gameObject.components.Remove(component);
			}
			Destroyed.Clear();
			Input.Pressed = KeyCode.None;
			if (SceneToLoad < 0)
			{
				return false;
			}
			Objects.Clear();
			Started.Clear();
			Waiting.Clear();
			int scene = SceneToLoad;
			SceneToLoad = -1;
			Scenes[scene]();
			return true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in Objects)
			{
				foreach (Component component in gameObject.components)
				{
					if (component is MonoBehaviour)
					{
						behaviours.Add((MonoBehaviour)component);
					}
				}
			}
			return behaviours;
		}

		static object Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke(behaviour, null);
		}

		// what yields goes on at the frame's end
		static void Resume(IEnumerator routine)
		{
			if (routine != null && routine.MoveNext())
			{
				Waiting.Add(routine);
			}
		}
	}
}
