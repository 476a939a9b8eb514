// Engine stand-in: a plain replacement for the engine's base object, enough for the game's scripts to run.
namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		// A GameObject leaves the scene with its children; its behaviours get OnDestroy.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go && !go.m_destroyed)
				go.DestroyTree();
		}

		public static implicit operator bool(Object obj)
		{
			return obj is not null && !obj.m_destroyed;
		}
	}
}
