// Small working replacement of the behaviour-tree package (not its code): a tree component that
// binds its tasks' shared variables by name, ticks its root task once a frame and starts it again
// when it ends, and passes named events to the tasks that registered for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	/// <summary>A value that tasks of one tree share by its name.</summary>
	[Serializable]
	public abstract class SharedVariable
	{
		[SerializeField] string mName;
		public string Name { get { return mName; } set { mName = value; } }
		public abstract object GetValue();
		public abstract void SetValue(object value);
	}

	[Serializable]
	public abstract class SharedVariable<T> : SharedVariable
	{
		[SerializeField] protected T mValue;
		public T Value { get { return mValue; } set { mValue = value; } }
		public override object GetValue() { return mValue; }
		public override void SetValue(object value) { mValue = (T)value; }
	}

	[Serializable] public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int value) { return new SharedInt { Value = value }; } }
	[Serializable] public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; } }
	[Serializable] public class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; } }
	[Serializable] public class SharedVector3 : SharedVariable<Vector3> { public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { Value = value }; } }

	/// <summary>Runs a tree of tasks on its game object.</summary>
	public class BehaviorTree : MonoBehaviour
	{
		[UnityEngine.Tooltip("Starts the tree when the component is enabled.")]
		public bool startWhenEnabled = true;

		[UnityEngine.Tooltip("The task the tree runs.")]
		public Task rootTask;

		[UnityEngine.Tooltip("The variables the tasks share by name.")]
		public List<SharedVariable> variables = new List<SharedVariable>();

		bool running, tasksAwoken;
		readonly Dictionary<string, Delegate> events = new Dictionary<string, Delegate>();

		public bool isRunning { get { return running; } }

		private void OnEnable()
		{
			if (startWhenEnabled) EnableBehavior();
		}

		private void OnDisable()
		{
			DisableBehavior();
		}

		private void Update()
		{
			if (running && rootTask != null) rootTask.Tick();
		}

		public void EnableBehavior()
		{
			if (running || rootTask == null) return;
			if (!tasksAwoken)
			{
				tasksAwoken = true;
				foreach (var task in rootTask.AllTasks())
				{
					task.owner = this;
					Bind(task);
				}
				foreach (var task in rootTask.AllTasks()) task.OnAwake();
			}
			running = true;
		}

		public void DisableBehavior()
		{
			if (!running) return;
			running = false;
			rootTask.Abort();
		}

		// Links a task's shared-variable fields to the tree variables of the same name.
		void Bind(Task task)
		{
			for (var type = task.GetType(); type != typeof(object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (field.GetValue(task) is SharedVariable local && !string.IsNullOrEmpty(local.Name))
					{
						var shared = GetVariable(local.Name);
						if (field.FieldType.IsInstanceOfType(shared)) field.SetValue(task, shared);
					}
				}
			}
		}

		public SharedVariable GetVariable(string name) { return variables.FirstOrDefault(v => v.Name == name); }

		public void SendEvent<T>(string name, T argument)
		{
			if (events.TryGetValue(name, out var handler) && handler is System.Action<T> action) action(argument);
		}

		public void RegisterEvent<T>(string name, System.Action<T> handler)
		{
			events.TryGetValue(name, out var existing);
			events[name] = Delegate.Combine(existing, handler);
		}

		public void UnregisterEvent<T>(string name, System.Action<T> handler)
		{
			if (events.TryGetValue(name, out var existing)) events[name] = Delegate.Remove(existing, handler);
		}
	}
}
