/*
 * Named, weighted group of tasks that can be added to and cleared. Two categories are equal when
 * both are exactly TaskCategory and have equal names, whatever their weights or tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zenranix.Modeler.Common.Tasks
{
	public class TaskCategory
	{
		private readonly string name;
		private readonly float weight;
		private readonly IList<Task> tasks;

		public TaskCategory(string name, float weight)
		{
			this.name = name;
			this.weight = weight;
			this.tasks = new List<Task>();
		}

		public float Weight
		{
			get { return weight; }
		}

		/// <summary>
		/// Hands out the live list typed as IEnumerable, so later AddTask or ClearTasks calls show
		/// through to callers that still hold it.
		/// </summary>
		public IEnumerable<Task> Tasks
		{
			get { return tasks; }
		}

		public string Name { get { return name; } }

		public void AddTask(Task task)
		{
			tasks.Add(task);
		}

		public void ClearTasks()
		{
			tasks.Clear();
		}

		#region Equality Members
		private bool Equals(TaskCategory other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			return Equals(other.name, name);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != typeof (TaskCategory)) return false;
			return Equals((TaskCategory) obj);
		}

		public override int GetHashCode()
		{
			// A null name hashes to 0, matching Equals, which treats two null names as equal.
			if (name == null) return 0;
			return name.GetHashCode();
		}
		#endregion


		public override string ToString()
		{
			return Name;
		}
	}
}
