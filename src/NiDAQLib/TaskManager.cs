/*
 * Holds a process-wide map of named DAQmx tasks; requesting a name already present replaces its
 * task.
 */
using System.Collections.Generic;
using NationalInstruments.DAQmx;

namespace NiDAQLib
{
    public class TaskManager {
        private static Dictionary<string, Task> tasks;
        public static Dictionary<string, Task> Tasks {
			get { return tasks; }
			set { tasks = value; }
		}
		
		public static Task NewTask(string name) {
			// Stopping and disposing the old task before removing it keeps Add from throwing on a
			// duplicate key.
			if (Tasks.ContainsKey(name)) {
				Task tsk = Tasks[name];
				tsk.Stop();
				tsk.Dispose();
				Tasks.Remove(name);
			}
			Task task = new Task();
			Tasks.Add(name, task);
			return task;
		}
        static TaskManager() {
            tasks = new Dictionary<string, Task>();
        }
    }
}
