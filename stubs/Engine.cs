// Stand-in for the engine's (Unity's) frame loop, which the start and the tests drive: it advances
// Time, runs Start, Update, due Invokes, tweens, LateUpdate and delayed Destroys, and delivers the
// contacts that the physics engine would report, as the caller says which colliders touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		private class Invoked { public MonoBehaviour target; public string method; public float time; }

		private static List<GameObject> sObjects = new List<GameObject>();
		private static List<Invoked> sInvokes = new List<Invoked>();
		private static List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		private static List<KeyValuePair<Collider, Collider>> sContacts = new List<KeyValuePair<Collider, Collider>>();

		/// <summary>One frame's length, in seconds before Time.timeScale.</summary>
		public static float frameTime = 1f / 30f;

		/// <summary>Runs after each frame's tweens; DOTween hooks its update here.</summary>
		public static Action<float> onTweenUpdate;

		internal static void Add(GameObject go) { sObjects.Add(go); }

		internal static void Remove(GameObject go) { sObjects.Remove(go); }

		internal static void AddInvoke(MonoBehaviour target, string method, float time)
		{
			sInvokes.Add(new Invoked { target = target, method = method, time = time });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			sInvokes.RemoveAll(i => i.target == target && i.method == method);
		}

		internal static void DestroyLater(Object obj, float time)
		{
			sDestroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		/// <summary>The objects of the open scene (registered prefabs are assets, not in it).</summary>
		public static List<GameObject> SceneObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in sObjects)
			{
				Transform root = go.transform;
				while (root.parent != null) root = root.parent;
				if (!root.gameObject.mAsset) result.Add(go);
			}
			return result;
		}

		/// <summary>Destroys every scene object that is not kept between scenes.</summary>
		public static void ClearScene()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go && go.transform.parent == null && !go.mKeep) Object.Destroy(go);
			}
			sContacts.Clear();
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += frameTime) Frame();
		}

		public static void Frame()
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += frameTime;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour m in behaviours)
			{
				if (!m || !m.enabled || m.mStarted) continue;
				m.mStarted = true;
				m.Call("Start");
			}
			foreach (KeyValuePair<Collider, Collider> c in sContacts.ToArray())
			{
				Deliver("OnTriggerStay", c.Key, c.Value);
			}
			foreach (MonoBehaviour m in behaviours)
			{
				if (m && m.enabled && m.gameObject.activeInHierarchy) m.Call("Update");
			}
			foreach (Invoked i in sInvokes.ToArray())
			{
				if (i.time > Time.time || !sInvokes.Contains(i)) continue;
				sInvokes.Remove(i);
				if (i.target) i.target.Call(i.method);
			}
			if (onTweenUpdate != null) onTweenUpdate(Time.deltaTime);
			foreach (MonoBehaviour m in behaviours)
			{
				if (m && m.enabled && m.gameObject.activeInHierarchy) m.Call("LateUpdate");
			}
			foreach (KeyValuePair<Object, float> d in sDestroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				sDestroys.Remove(d);
				Object.Destroy(d.Key);
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
			{
				if (go.activeInHierarchy) result.AddRange(go.GetComponents<MonoBehaviour>());
			}
			return result;
		}

		private static void Deliver(string message, Collider a, Collider b)
		{
			if (!a || !b) return;
			a.gameObject.SendMessage(message, b);
			b.gameObject.SendMessage(message, a);
		}

		/// <summary>Two colliders start touching: each side gets OnTriggerEnter, then OnTriggerStay
		/// every frame until Untouch.</summary>
		public static void Touch(Collider a, Collider b)
		{
			sContacts.Add(new KeyValuePair<Collider, Collider>(a, b));
			Deliver("OnTriggerEnter", a, b);
		}

		public static void Untouch(Collider a, Collider b)
		{
			sContacts.RemoveAll(c => (c.Key == a && c.Value == b) || (c.Key == b && c.Value == a));
			Deliver("OnTriggerExit", a, b);
		}

		/// <summary>A solid collision: each side gets OnCollisionEnter with the other's object.</summary>
		public static void Collide(Collider a, Collider b)
		{
			a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are built in the editor; here the start registers a builder for each.</summary>
	public static class SceneManager
	{
		private static System.Collections.Generic.Dictionary<string, System.Action> sScenes = new System.Collections.Generic.Dictionary<string, System.Action>();

		public static void Register(string name, System.Action build) { sScenes[name] = build; }

		/// <summary>Destroys the open scene's objects (but those kept between scenes) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			Engine.ClearScene();
			sScenes[name]();
		}
	}
}
