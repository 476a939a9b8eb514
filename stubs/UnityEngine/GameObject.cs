// Engine stand-in: a scene object with a transform, components, activity and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> m_components = new List<Component>();
		private bool m_active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { m_gameObject = this };
			m_components.Add(transform);
			Engine.s_objects.Add(this);
		}

		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public bool active
		{
			get { return m_active; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			m_active = value;
			if (!was && activeInHierarchy)
				foreach (Animation animation in transform.Walk().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.GetComponent<Animation>()).Where(a => a != null))
					animation.Play();
		}

		public Animation animation => GetComponent<Animation>();

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// The new component gets Awake only in the next Engine.Step, whereas Unity's AddComponent
		/// calls Awake at once on an active object.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return m_components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return m_components.FirstOrDefault(type.IsInstanceOfType);
		}

		// Self and descendants, active ones, depth first.
		public T GetComponentInChildren<T>() where T : class
		{
			return transform.Walk().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!Send(new[] { this }, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			if (!Send(transform.Walk().Select(t => t.gameObject).ToList(), methodName, value))
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		private static bool Send(IEnumerable<GameObject> objects, string methodName, object value)
		{
			bool received = false;
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().ToList())
						received |= Engine.Call(behaviour, methodName, value);
			return received;
		}

		/// <summary>
		/// A tag that no object has gives null here, defined or not; Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.s_objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}

		internal void DestroyTree()
		{
			foreach (Transform t in transform.Walk().ToList())
			{
				GameObject go = t.gameObject;
				go.m_destroyed = true;
				Engine.s_objects.Remove(go);
				foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>())
					Engine.Call(behaviour, "OnDestroy", null);
			}
			transform.parent = null;
		}
	}
}
