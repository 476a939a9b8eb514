// Engine stand-in: the frame loop, the stand-in's own API for the host and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			internal MonoBehaviour m_owner;
			internal string m_name;
			internal float m_time;
		}

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		internal static float s_time;
		internal static int s_frame;
		internal static string s_pendingLevel;
		internal static bool s_mouseUp;
		internal static KeyCode? s_keyUp;

		public static bool Quit { get; internal set; }

		// The objects at the top of the scene.
		public static IEnumerable<GameObject> Roots => s_objects.Where(go => go.transform.parent == null).ToList();

		public static void AddLevel(string name, Action build)
		{
			s_levels[name] = build;
		}

		public static void Tap()
		{
			s_mouseUp = true;
		}

		public static void KeyUp(KeyCode key)
		{
			s_keyUp = key;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
				Step();
		}

		// One frame: Awake, Start, Update, due Invokes, coroutine steps, then a pending LoadLevel.
		public static void Step()
		{
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.m_awoken))
			{
				behaviour.m_awoken = true;
				Call(behaviour, "Awake", null);
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.m_started && b.enabled))
			{
				behaviour.m_started = true;
				Call(behaviour, "Start", null);
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.m_started && b.enabled))
				if (behaviour.gameObject.activeInHierarchy)
					Call(behaviour, "Update", null);
			s_time += Time.deltaTime;
			foreach (Invocation invocation in s_invokes.Where(i => i.m_time <= s_time).ToList())
			{
				s_invokes.Remove(invocation);
				if (!invocation.m_owner.gameObject.m_destroyed)
					Invoke(invocation.m_owner, invocation.m_name, null);
			}
			// Coroutines keep stepping while their object is inactive and end only when stopped,
			// finished or destroyed, whereas Unity stops a script's coroutines when its GameObject
			// is deactivated.
			foreach (Coroutine coroutine in s_coroutines.Where(c => c.m_startFrame != s_frame).ToList())
			{
				coroutine.MoveNext();
				if (coroutine.m_stopped || coroutine.m_owner.gameObject.m_destroyed)
					s_coroutines.Remove(coroutine);
			}
			s_mouseUp = false;
			s_keyUp = null;
			s_frame++;
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				Unload();
				s_levels[level]();
			}
		}

		public static void Reset()
		{
			Unload();
			s_time = 0;
			Time.timeScale = 1;
			s_pendingLevel = null;
			s_mouseUp = false;
			s_keyUp = null;
			Quit = false;
		}

		// The scene's objects go, with their pending Invokes and coroutines.
		private static void Unload()
		{
			foreach (GameObject root in Roots)
				root.DestroyTree();
			s_invokes.Clear();
			s_coroutines.Clear();
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return s_objects.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToList();
		}

		// Calls the method of that name (any visibility): with a value, the overload that takes it, else the parameterless one.
		internal static bool Call(MonoBehaviour behaviour, string name, object value)
		{
			MethodInfo method = Resolve(behaviour.GetType(), name, ref value);
			if (method == null)
				return false;
			Run(behaviour, method, value);
			return true;
		}

		internal static object Invoke(MonoBehaviour behaviour, string name, object value)
		{
			MethodInfo method = Resolve(behaviour.GetType(), name, ref value) ?? throw new MissingMethodException(behaviour.GetType().Name, name);
			return Run(behaviour, method, value);
		}

		// The overload that takes the value, else the parameterless one (the value is then dropped).
		private static MethodInfo Resolve(Type type, string name, ref object value)
		{
			MethodInfo method = value == null ? null : Find(type, name, value);
			if (method == null)
			{
				method = Find(type, name, null);
				value = null;
			}
			return method;
		}

		private static object Run(MonoBehaviour behaviour, MethodInfo method, object value)
		{
			object[] args = method.GetParameters().Select((p, i) => i == 0 && value != null ? value : p.DefaultValue).ToArray();
			try
			{
				// An exception from any called method leaves Step and ends the frame there,
				// whereas Unity logs an exception from a script callback and goes on with the
				// frame.
				return method.Invoke(behaviour, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private static MethodInfo Find(Type type, string name, object value)
		{
			int given = value == null ? 0 : 1;
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = method.GetParameters();
					if (method.Name == name && ps.Length >= given && ps.Skip(given).All(p => p.IsOptional) && (given == 0 || ps[0].ParameterType.IsInstanceOfType(value)))
						return method;
				}
			return null;
		}
	}
}
