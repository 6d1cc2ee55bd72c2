using System.Collections.Generic;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// A pool of copies of a prefab, made a few a frame. Pooled objects wait inactive.
	/// </summary>
	public class ObjectsPoolWithDelayedFill<T> where T : Component
	{
		private readonly int size;
		private readonly int objectsPerFrame;
		private readonly Queue<T> objects = new Queue<T>();

		public ObjectsPoolWithDelayedFill(int size, int objectsPerFrame)
		{
			this.size = size;
			this.objectsPerFrame = objectsPerFrame;
		}

		/// <summary>
		/// Makes the pool's copies of the prefab over the next frames.
		/// </summary>
		public void Fill(T prefab)
		{
			new FillTask(this, prefab);
		}

		/// <summary>
		/// Prepares a new copy once, when it is made.
		/// </summary>
		protected virtual void Setup(T obj)
		{
		}

		/// <summary>
		/// Hands out an object, active, or null when none is there.
		/// </summary>
		public T GetObject()
		{
			if (objects.Count == 0)
			{
				return null;
			}

			T obj = objects.Dequeue();
			obj.gameObject.SetActive(true);
			return obj;
		}

		/// <summary>
		/// Takes the object back.
		/// </summary>
		public void ReturnObject(T obj)
		{
			obj.gameObject.SetActive(false);
			objects.Enqueue(obj);
		}

		private class FillTask : AsyncTask
		{
			private readonly ObjectsPoolWithDelayedFill<T> pool;
			private readonly T prefab;
			private int created;

			public FillTask(ObjectsPoolWithDelayedFill<T> pool, T prefab)
			{
				this.pool = pool;
				this.prefab = prefab;
			}

			protected override void DoTask()
			{
				for (int i = 0; i < pool.objectsPerFrame && created < pool.size; i++, created++)
				{
					T obj = Object.Instantiate(prefab);
					obj.gameObject.SetActive(false);
					pool.Setup(obj);
					pool.objects.Enqueue(obj);
				}
			}

			protected override bool completed { get { return created >= pool.size; } }
		}
	}
}
