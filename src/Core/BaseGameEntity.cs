using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// Base of the game's scripts: a global event bus. Listeners of an event run in the order they
	/// were added; a listener may add or remove listeners while the event is being sent.
	/// </summary>
	public class BaseGameEntity : MonoBehaviour
	{
		// Listeners of every event by its name.
		private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		#region Methods

		public void ListenTo(string eventName, Action listener) { Add(eventName, listener); }
		public void ListenTo<T>(string eventName, Action<T> listener) { Add(eventName, listener); }
		public void ListenTo<T1, T2>(string eventName, Action<T1, T2> listener) { Add(eventName, listener); }
		public void ListenTo<T1, T2, T3>(string eventName, Action<T1, T2, T3> listener) { Add(eventName, listener); }

		public void Ignore(string eventName, Action listener) { Remove(eventName, listener); }
		public void Ignore<T>(string eventName, Action<T> listener) { Remove(eventName, listener); }
		public void Ignore<T1, T2>(string eventName, Action<T1, T2> listener) { Remove(eventName, listener); }
		public void Ignore<T1, T2, T3>(string eventName, Action<T1, T2, T3> listener) { Remove(eventName, listener); }

		public void Notify(string eventName)
		{
			foreach (var listener in Get(eventName)) (listener as Action)?.Invoke();
		}

		public void Notify<T>(string eventName, T argument)
		{
			foreach (var listener in Get(eventName)) (listener as Action<T>)?.Invoke(argument);
		}

		public void Notify<T1, T2>(string eventName, T1 argument1, T2 argument2)
		{
			foreach (var listener in Get(eventName)) (listener as Action<T1, T2>)?.Invoke(argument1, argument2);
		}

		public void Notify<T1, T2, T3>(string eventName, T1 argument1, T2 argument2, T3 argument3)
		{
			foreach (var listener in Get(eventName)) (listener as Action<T1, T2, T3>)?.Invoke(argument1, argument2, argument3);
		}

		private static void Add(string eventName, Delegate listener)
		{
			if (!listeners.TryGetValue(eventName, out var list))
			{
				listeners[eventName] = list = new List<Delegate>();
			}
			list.Add(listener);
		}

		private static void Remove(string eventName, Delegate listener)
		{
			if (listeners.TryGetValue(eventName, out var list))
			{
				list.Remove(listener);
			}
		}

		// A copy, so that listeners may change the list while the event is sent.
		private static Delegate[] Get(string eventName)
		{
			return listeners.TryGetValue(eventName, out var list) ? list.ToArray() : new Delegate[0];
		}

		#endregion
	}
}
