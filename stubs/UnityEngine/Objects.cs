// Stand-in for the Unity engine: objects, game objects and their components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Only a GameObject is removed, at once and with its children, and any other object passed
		/// is ignored; Unity's Destroy also destroys components and assets and waits until after
		/// the current frame's Update.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) gameObject.Remove();
		}

		/// <summary>
		/// The clone gets new components of the same types with default field values and no child
		/// objects, and anything but a GameObject throws; Unity's Instantiate copies field values
		/// and children and also clones components.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (source == null) throw new ArgumentException("Instantiate: the stand-in clones only GameObjects");
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.layer = source.layer;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component component in source.components.ToArray())
				if (!(component is Transform)) clone.AddComponent(component.GetType());
			return clone;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		internal bool live;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true) {}

		// A GameObject that is not live is an asset (a loaded prefab): not in the scene.
		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			this.live = live;
			if (live) Player.scene.Add(this);
		}

		public Transform transform { get; private set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in Player.scene)
				if (gameObject.name == name) return gameObject;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T) return (T)(object)component;
			return default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			return component;
		}

		public Component AddComponent(string className)
		{
			Type type = typeof(Object).Assembly.GetType("UnityEngine." + className);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (type == null) type = assembly.GetType(className);
			if (type == null || !typeof(Component).IsAssignableFrom(type))
				throw new ArgumentException("AddComponent: no component type named " + className);
			return AddComponent(type);
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null) Player.Added(behaviour);
		}

		internal void Remove()
		{
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Unlink();
		}

		void Unlink()
		{
			live = false;
			Player.scene.Remove(this);
			foreach (Transform child in transform.children) child.gameObject.Unlink();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	// No rotation or scale: the world position is the parent's position plus localPosition.
	public class Transform : Component
	{
		public Vector3 localPosition;
		Vector3 angles;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Quaternion rotation
		{
			get { Quaternion rotation = Quaternion.identity; rotation.eulerAngles = angles; return rotation; }
			set { eulerAngles = value.eulerAngles; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		/// <summary>
		/// Only direct children are matched, by exact name; Unity's Transform.Find also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			if (angle < 0) angle += 360f;
			return angle >= 360f ? 0f : angle;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Player.AddInvoke(this, methodName, Time.time + time);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// An axis-aligned box of this size centred on the transform's position.
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	// A clip counts as playing for one second of game time after Play.
	public class Animation : Behaviour
	{
		string playing;
		float playStart;

		// A clip that is already playing goes on; it does not rewind.
		public void Play(string clipName)
		{
			if (IsPlaying(clipName)) return;
			Player.Write("animation " + clipName);
			playing = clipName;
			playStart = Time.time;
		}

		public void Stop(string clipName)
		{
			if (playing == clipName) playing = null;
		}

		public bool IsPlaying(string clipName)
		{
			return playing == clipName && Time.time - playStart < 1f - Player.Slack;
		}
	}
}
