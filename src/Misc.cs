/*
 * Helpers that choose the destroy call by run mode and find a component on an object or its
 * ancestors, even when they are inactive.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DRABELIA
{
	/// <summary>
	/// 工具类
	/// </summary>
	internal static class Misc
	{
		/// <summary>
		/// 销毁
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			// Outside play mode only DestroyImmediate is allowed, so deferred destruction is used
			// only while playing.
			if (Application.isPlaying)
				Object.Destroy(obj);
			else
				Object.DestroyImmediate(obj);
		}

		/// <summary>
		/// 立即销毁
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			if (!obj) return;
			if (Application.isEditor)
				Object.DestroyImmediate(obj);
			else
				Object.Destroy(obj);
		}

		/// <summary>
		/// It's a replica of the GetComponentInParent method but it CAN find inactive components.
		/// </summary>
		public static T GetComponentInParent<T>(this Component self, bool includeInactive) where T : Component
		{
			if (!self) return default(T);
			if (!includeInactive) return self.GetComponentInParent<T>();
			Transform trans = self.transform;

			// GetComponent on each transform up to the root finds components whether or not the
			// object is active, and the nearest match wins.
			while (trans)
			{
				T val = trans.GetComponent<T>();
				if (val) return val;
				trans = trans.parent;
			}

			return default(T);
		}
	}
}
