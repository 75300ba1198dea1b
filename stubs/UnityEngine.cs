// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the hierarchy,
// Instantiate and Destroy, and the player loop that sends the scripts' messages by name as Unity
// does. It is not Unity: only what the game's scripts, LassoRope and the start program call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)PlayerLoop.Copy(original as GameObject, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			GameObject copy = PlayerLoop.Copy(original as GameObject, parent);
			copy.transform.localPosition = position - parent.position;
			return (T)(Object)copy;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// The object goes at the end of the frame in which t seconds of game time have passed.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			PlayerLoop.Doomed.Add(new KeyValuePair<GameObject, float>(obj as GameObject, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keep = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		internal bool keep;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			PlayerLoop.Objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
			{
				return;
			}
			bool was = activeInHierarchy;
			if (was)
			{
				Broadcast(false);
			}
			activeSelf = value;
			if (!was && activeInHierarchy)
			{
				Broadcast(true);
			}
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// A Transform added in place of the first one (a RectTransform for a UI object) replaces it.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Attach(typeof(T));
			if (!PlayerLoop.Building && activeInHierarchy && component is MonoBehaviour behaviour)
			{
				behaviour.Enable();
			}
			return component;
		}

		internal Component Attach(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			if (component is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Sends Awake (the first time) and OnEnable, or OnDisable, to every script below this
		/// object that the change of activity reaches.
		/// </summary>
		internal void Broadcast(bool enable)
		{
			if (!activeSelf || PlayerLoop.Building)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				if (enable)
				{
					behaviour.Enable();
				}
				else
				{
					behaviour.Send("OnDisable");
				}
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.Broadcast(enable);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// The world position: the local positions added up the parent chain (no rotation or scale).
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		}
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = value; }
		}
	}

	public class MonoBehaviour : Component
	{
		static readonly Dictionary<string, MethodInfo> Messages = new Dictionary<string, MethodInfo>();

		[NonSerialized] internal bool awake;
		[NonSerialized] internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal void Enable()
		{
			if (!awake)
			{
				awake = true;
				Send("Awake");
			}
			Send("OnEnable");
		}

		internal void Send(string message, params object[] args)
		{
			string key = GetType().FullName + "." + message;
			if (!Messages.TryGetValue(key, out MethodInfo method))
			{
				method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				Messages[key] = method;
			}
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	/// <summary>
	/// The player's part of the engine: the live objects, the frame and its messages, the end of the
	/// frame (destroys and scene loads), and the copy that Instantiate makes.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<GameObject, float>> Doomed = new List<KeyValuePair<GameObject, float>>();
		internal static bool Building;

		/// <summary>
		/// Every object not yet destroyed, in the order it was made; prefab copies come after their
		/// scene.
		/// </summary>
		public static IReadOnlyList<GameObject> LiveObjects
		{
			get { return Objects; }
		}

		public static void RunFrame()
		{
			foreach (MonoBehaviour behaviour in Active())
			{
				if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (string message in new[] { "FixedUpdate", "Update" })
			{
				foreach (MonoBehaviour behaviour in Active())
				{
					if (behaviour.started && behaviour.gameObject.activeInHierarchy)
					{
						behaviour.Send(message);
					}
				}
			}
			Time.time += Time.deltaTime;
			foreach (KeyValuePair<GameObject, float> doomed in Doomed.ToList())
			{
				if (doomed.Value <= Time.time + 0.0001f)
				{
					Doomed.Remove(doomed);
					DestroyNow(doomed.Key);
				}
			}
			SceneManager.EndOfFrame();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour behaviour in Active())
			{
				behaviour.Send("OnApplicationPause", paused);
			}
		}

		static List<MonoBehaviour> Active()
		{
			return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void DestroyNow(GameObject obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj.activeInHierarchy)
			{
				obj.Broadcast(false);
			}
			foreach (Transform child in obj.transform.children.ToList())
			{
				DestroyNow(child.gameObject);
			}
			obj.destroyed = true;
			obj.transform.parent = null;
			Objects.Remove(obj);
		}

		/// <summary>
		/// Copies the hierarchy with its components. Engine components keep all their state; a
		/// script keeps its public and [SerializeField] fields, as Unity serializes them. References
		/// into the original, and handlers bound to its scripts, are pointed at the copy.
		/// </summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool building = Building;
			Building = true;
			GameObject copy = CopyObjects(original, parent, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component component && !(component is Transform))
				{
					CopyFields(component, (Component)pair.Value, map);
				}
			}
			Building = building;
			if (copy.activeInHierarchy)
			{
				copy.Broadcast(true);
			}
			return copy;
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name);
			map[original] = copy;
			foreach (Component component in original.components)
			{
				map[component] = component.GetType() == typeof(Transform) ? copy.transform : copy.Attach(component.GetType());
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.parent = parent;
			copy.SetActive(original.activeSelf);
			foreach (Transform child in original.transform.children)
			{
				CopyObjects(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = type.Assembly == typeof(Object).Assembly;
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && (engine || serialized))
					{
						field.SetValue(to, Remap(field.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			if (map.TryGetValue(value, out object copy))
			{
				return copy;
			}
			if (value is Object[] array)
			{
				Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					result.SetValue(Remap(array[i], map), i);
				}
				return result;
			}
			if (value is Delegate handler && handler.Target != null && map.TryGetValue(handler.Target, out object target))
			{
				return Delegate.CreateDelegate(handler.GetType(), target, handler.Method);
			}
			return value;
		}
	}
}
