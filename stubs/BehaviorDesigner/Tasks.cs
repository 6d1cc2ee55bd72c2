// Small working replacement of the behaviour-tree package (not its code): tasks, their statuses and
// the composites that a plain tree needs (sequence, parallel, repeater).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Inactive, Failure, Success, Running }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

	/// <summary>A node of a behaviour tree.</summary>
	[Serializable]
	public abstract class Task
	{
		[NonSerialized] internal BehaviorTree owner;
		[NonSerialized] bool running;

		public GameObject gameObject { get { return owner.gameObject; } }
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public virtual void OnAwake() { }
		public virtual void OnStart() { }
		public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
		public virtual void OnEnd() { }
		public virtual void OnReset() { }

		internal virtual IEnumerable<Task> children { get { return Enumerable.Empty<Task>(); } }
		internal IEnumerable<Task> AllTasks() { return new[] { this }.Concat(children.SelectMany(c => c.AllTasks())); }

		/// <summary>Starts the task if it is not running, updates it, and ends it when it is done.</summary>
		internal TaskStatus Tick()
		{
			if (!running)
			{
				running = true;
				OnStart();
			}
			var status = OnUpdate();
			if (status != TaskStatus.Running)
			{
				running = false;
				OnEnd();
			}
			return status;
		}

		internal void Abort()
		{
			foreach (var child in children) child.Abort();
			if (running)
			{
				running = false;
				OnEnd();
			}
		}
	}

	[Serializable] public abstract class Action : Task { }

	[Serializable]
	public abstract class ParentTask : Task
	{
		public List<Task> tasks = new List<Task>();
		internal override IEnumerable<Task> children { get { return tasks; } }
	}

	/// <summary>Runs its tasks in order until one fails.</summary>
	[Serializable]
	public class Sequence : ParentTask
	{
		[NonSerialized] int current;
		public override void OnStart() { current = 0; }

		public override TaskStatus OnUpdate()
		{
			for (; current < tasks.Count; current++)
			{
				var status = tasks[current].Tick();
				if (status != TaskStatus.Success) return status;
			}
			return TaskStatus.Success;
		}
	}

	/// <summary>Runs all its tasks each tick; succeeds when all have succeeded, fails when one fails.</summary>
	[Serializable]
	public class Parallel : ParentTask
	{
		[NonSerialized] HashSet<Task> finished = new HashSet<Task>();
		public override void OnStart() { finished = new HashSet<Task>(); }

		public override TaskStatus OnUpdate()
		{
			foreach (var task in tasks.Where(t => !finished.Contains(t)))
			{
				var status = task.Tick();
				if (status == TaskStatus.Failure) return status;
				if (status == TaskStatus.Success) finished.Add(task);
			}
			return finished.Count == tasks.Count ? TaskStatus.Success : TaskStatus.Running;
		}

		public override void OnEnd()
		{
			foreach (var task in tasks) task.Abort();
		}
	}

	/// <summary>Runs its task again each time it ends, for ever.</summary>
	[Serializable]
	public class Repeater : ParentTask
	{
		public override TaskStatus OnUpdate()
		{
			foreach (var task in tasks) task.Tick();
			return TaskStatus.Running;
		}
	}
}
