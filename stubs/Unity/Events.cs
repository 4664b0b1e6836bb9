// Stand-in for the Unity engine's UnityEvent, written for this project. The listeners a scene or
// prefab wires (persistent ones, added by the host with AddPersistentListener) are kept apart
// from those added in code with AddListener: GetPersistentEventCount counts only the former, and
// Instantiate points a copied persistent listener at the copy of its target. A call whose target
// object has been destroyed is skipped, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal class Call
		{
			public Delegate method;
			public object argument;
			public bool hasArgument;
		}

		internal List<Call> persistent = new List<Call>();
		internal List<Delegate> runtime = new List<Delegate>();

		public int GetPersistentEventCount()
		{
			return persistent.Count;
		}

		/// <summary>Wires a call with a fixed argument, as the inspector does (e.g. SetActive(false)).</summary>
		public void AddPersistentListener<TArg>(UnityAction<TArg> call, TArg argument)
		{
			persistent.Add(new Call { method = call, argument = argument, hasArgument = true });
		}

		static bool Allowed(Delegate d)
		{
			Object target = d.Target as Object;
			return d.Target == null || !(d.Target is Object) || target;
		}

		protected void InvokeCalls(object[] dynamicArguments)
		{
			var calls = new List<Call>(persistent);
			foreach (Delegate d in runtime.ToArray())
				calls.Add(new Call { method = d });
			foreach (Call call in calls)
			{
				if (!Allowed(call.method))
					continue;
				object[] args = call.hasArgument ? new[] { call.argument } : (call.method.Method.GetParameters().Length == 0 ? null : dynamicArguments);
				try
				{
					call.method.DynamicInvoke(args);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		internal UnityEventBase Clone(Dictionary<object, object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Call call in persistent)
			{
				object target;
				Delegate method = call.method;
				if (method.Target != null && map.TryGetValue(method.Target, out target))
					method = Delegate.CreateDelegate(method.GetType(), target, method.Method);
				object argument = call.argument;
				if (argument != null && map.TryGetValue(argument, out target))
					argument = target;
				copy.persistent.Add(new Call { method = method, argument = argument, hasArgument = call.hasArgument });
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			runtime.Add(call);
		}

		/// <summary>Wires a call as a scene or prefab does in the inspector.</summary>
		public void AddPersistentListener(UnityAction call)
		{
			persistent.Add(new Call { method = call });
		}

		public void Invoke()
		{
			InvokeCalls(null);
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>Wires a call that takes the event's argument, as a scene or prefab does.</summary>
		public void AddPersistentListener(UnityAction<T0> call)
		{
			persistent.Add(new Call { method = call });
		}

		public void Invoke(T0 arg0)
		{
			InvokeCalls(new object[] { arg0 });
		}
	}
}
