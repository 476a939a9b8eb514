// Engine stand-in: components and behaviours, with Invoke and coroutines run by Engine.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// The enabled field below is a plain field: setting it calls no OnEnable or OnDisable, as
	/// Unity's enabled property does.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public Animation animation => m_gameObject.animation;
		public T GetComponent<T>() where T : class => m_gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => m_gameObject.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value = null) => m_gameObject.SendMessage(methodName, value);
		public void BroadcastMessage(string methodName, object value = null) => m_gameObject.BroadcastMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		public void Invoke(string methodName, float time)
		{
			Engine.s_invokes.Add(new Engine.Invocation { m_owner = this, m_name = methodName, m_time = Engine.s_time + time });
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, value), methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { m_owner = this, m_name = methodName, m_routine = routine, m_startFrame = Engine.s_frame };
			Engine.s_coroutines.Add(coroutine);
			coroutine.MoveNext();
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in Engine.s_coroutines)
				if (coroutine.m_owner == this && coroutine.m_name == methodName)
					coroutine.m_stopped = true;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal IEnumerator m_routine;
		internal bool m_stopped;
		internal int m_startFrame;

		// One step: waits while the last yielded WWW is not done.
		internal void MoveNext()
		{
			// Only an unfinished WWW holds the routine back; any other yielded value resumes it on
			// the next frame, whereas Unity waits on instructions such as WaitForSeconds.
			if (m_stopped || (m_routine.Current is WWW www && !www.isDone))
				return;
			m_stopped = !m_routine.MoveNext();
		}
	}
}
