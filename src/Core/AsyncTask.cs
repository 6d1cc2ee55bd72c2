using System.Collections.Generic;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// Work spread over frames: DoTask runs once a frame, from the frame after the task is made,
	/// until the task is completed; then OnTaskCompleted is raised once.
	/// </summary>
	public abstract class AsyncTask
	{
		public delegate void OnTaskCompletedDelegate(AsyncTask task);

		public OnTaskCompletedDelegate OnTaskCompleted;

		// The frame the task was made in.
		private readonly int createdFrame;

		protected AsyncTask()
		{
			createdFrame = Time.frameCount;
			Runner.Add(this);
		}

		protected abstract void DoTask();

		protected abstract bool completed { get; }

		// Runs the tasks of the scene each frame.
		private class Runner : MonoBehaviour
		{
			private static Runner instance;
			private readonly List<AsyncTask> tasks = new List<AsyncTask>();

			public static void Add(AsyncTask task)
			{
				if (instance == null)
				{
					instance = new GameObject("AsyncTasks").AddComponent<Runner>();
				}
				instance.tasks.Add(task);
			}

			private void Update()
			{
				foreach (AsyncTask task in tasks.ToArray())
				{
					if (task.createdFrame == Time.frameCount)
					{
						continue;
					}

					if (!task.completed)
					{
						task.DoTask();
					}

					if (task.completed)
					{
						tasks.Remove(task);
						if (task.OnTaskCompleted != null)
						{
							task.OnTaskCompleted(task);
						}
					}
				}
			}
		}
	}
}
