/*
 * A call kept as data: the component to call and the name of a method on it without parameters,
 * run by UETweener when it finishes.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace DRABELIA
{
	[Serializable]
	public class EventDelegate
	{
		public MonoBehaviour target;

		public string methodName;

		public EventDelegate(MonoBehaviour target, string methodName)
		{
			this.target = target;
			this.methodName = methodName;
		}

		public void Execute()
		{
			if (target == null || string.IsNullOrEmpty(methodName)) return;
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null)
			{
				Debug.LogErrorFormat("EventDelegate: {0} has no method {1}", target.GetType().Name, methodName);
				return;
			}
			method.Invoke(target, null);
		}
	}
}
