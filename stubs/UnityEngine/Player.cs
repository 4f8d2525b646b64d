// Stand-in for the Unity engine: the player loop and the host API, plus Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public struct Draw
	{
		public string name;
		public Rect rect;
		public float alpha;

		public override string ToString()
		{
			return name + " (" + Number(rect.x) + "," + Number(rect.y) + " " + Number(rect.width) + "x" + Number(rect.height) + ") " + Number(alpha);
		}

		static string Number(float value)
		{
			double rounded = Math.Round(value, 2, MidpointRounding.AwayFromZero);
			if (rounded == 0) rounded = 0;
			return rounded.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}

	public static class Application
	{
		public static string persistentDataPath = ".";

		/// <summary>
		/// The name is logged and recorded and the scene is left as it is; Unity's LoadLevel
		/// destroys the current scene's objects and loads the named scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Player.Write("level " + name);
			Player.LoadedLevel = name;
		}
	}

	public static class Player
	{
		public static string ResourcesFolder = ".";
		public static Action<string> Log = delegate { };
		public static List<Draw> Draws = new List<Draw>();
		public static string LoadedLevel;

		public static int FrameCount { get; private set; }

		// Float sums of Time.deltaTime drift; timed checks allow this much.
		internal const float Slack = 1e-4f;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static void Write(string line)
		{
			if (Log != null) Log(line);
		}

		internal static void Added(MonoBehaviour behaviour)
		{
			behaviours.Add(behaviour);
			pending.Add(behaviour);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float due)
		{
			invokes.Add(new Invocation { target = target, method = method, due = due });
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			FrameCount++;
			behaviours.RemoveAll(b => !b.gameObject.live);

			MonoBehaviour[] starting = pending.ToArray();
			pending.Clear();
			// Awake waits for the next Frame and runs just before Start; Unity calls Awake as soon
			// as the component is added or instantiated.
			foreach (MonoBehaviour behaviour in starting)
				if (behaviour.gameObject.live) Send(behaviour, "Awake");
			foreach (MonoBehaviour behaviour in starting)
			{
				if (!behaviour.gameObject.live) continue;
				behaviour.started = true;
				Send(behaviour, "Start");
			}

			foreach (MonoBehaviour behaviour in behaviours.ToArray())
				if (Running(behaviour)) Send(behaviour, "Update");

			Draws.Clear();
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!Running(behaviour)) continue;
				// OnGUI runs once per behaviour per frame with a Repaint event; Unity calls it
				// once per GUI event, several times a frame, such as Layout and then Repaint.
				GUI.BeginOnGUI();
				Event.current.type = EventType.Repaint;
				Send(behaviour, "OnGUI");
			}

			List<Invocation> due = invokes.Where(i => Time.time + Slack >= i.due).OrderBy(i => i.due).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (Invocation invocation in due)
			{
				if (!invocation.target.gameObject.live) continue;
				MethodInfo method = FindMethod(invocation.target.GetType(), invocation.method);
				if (method == null) Write("Trying to Invoke method: " + invocation.target.GetType().Name + "." + invocation.method + " couldn't be called.");
				else Call(invocation.target, method);
			}

			Input.Clear(false);
		}

		public static void Reset()
		{
			foreach (GameObject gameObject in scene) gameObject.live = false;
			scene.Clear();
			behaviours.Clear();
			pending.Clear();
			invokes.Clear();
			Draws.Clear();
			LoadedLevel = null;
			Input.Clear(true);
			FrameCount = 0;
			Time.time = 0;
			GUI.color = GUI.White;
		}

		static bool Running(MonoBehaviour behaviour)
		{
			return behaviour.started && behaviour.enabled && behaviour.gameObject.live;
		}

		static void Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), message);
			if (method != null) Call(behaviour, method);
		}

		// A parameterless instance method, public or not, declared by the class or a base class.
		static MethodInfo FindMethod(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			methods[key] = found;
			return found;
		}

		static void Call(MonoBehaviour target, MethodInfo method)
		{
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
