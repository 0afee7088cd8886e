/*
 * Stores scheduled tasks in the TaskScheduler table through the DataObjectManager base, and runs
 * them from a background thread. Every 2 seconds that thread loads the tasks whose IsRunning is
 * false and asks each one for its next run time. Each task that is due is marked as running in the
 * database and queued on the thread pool, where Trigger raises TaskStarted and then calls
 * Finished, which clears the flag and stores LastRun. The stop flag is shared by StopScheduler and
 * the loop, and StartScheduler must come before StopScheduler.
 */
using System;
using System.Threading;
using System.Data;
using System.Runtime.CompilerServices;

namespace NETCommon.DataAccessLayer.Tasks
{
	/// <summary>
	/// Represents the task scheduler object
	/// </summary>
	public class TaskScheduler : DataObjectManager<Task>
	{
		/// <summary>
		/// Non-null while the scheduler is started, which blocks a second start.
		/// </summary>
		private Thread threadScheduler;
		private bool stop;
		/// <summary>
		/// Created when the loop starts, then set and closed when it exits.
		/// </summary>
		private AutoResetEvent endThreadScheduler;
		/// <summary>
		/// Filled by the TaskStarted accessors and invoked on pool threads by Trigger.
		/// </summary>
		private event EventHandler<TaskSchedulerEventArgs> taskStarted;

		protected override string RawSelectCommand
		{
			get { return "select * from TaskScheduler"; }
		}

		protected override string PrimaryKeyColumn
		{
			get { return "TaskID"; }
		}

		protected override string TableName
		{
			get { return "TaskScheduler"; }
		}

		protected override DbParam[] GetParameters(DbOperation operation, Task dataObject)
		{
            switch (operation)
			{
				case DbOperation.Insert:
					{
						// The key comes from GetNextKey before the parameters are built, so the
						// caller's object holds its new TaskID after Insert.
						dataObject.TaskID = GetNextKey();
						return new DbParam[]
							{
								new DbParam("TaskID", dataObject.TaskID),
								new DbParam("Description", dataObject.Description),
								new DbParam("Period", (int)dataObject.Period), 
								new DbParam("PeriodValue", dataObject.PeriodValue),
								new DbParam("StartDate", dataObject.StartDate)
							};
					}
				case DbOperation.Update:
					{
						// TaskID comes last to match the where clause. IsRunning and LastRun are
						// left out, so only Task.SetRunning changes them.
						return new DbParam[]
							{
								new DbParam("Description", dataObject.Description),
								new DbParam("Period", (int)dataObject.Period), 
								new DbParam("PeriodValue", dataObject.PeriodValue),
								new DbParam("StartDate", dataObject.StartDate), 
								new DbParam("TaskID", dataObject.TaskID)
							};
					}
				case DbOperation.Delete:
					{
						return new DbParam[]{new DbParam("TaskID", dataObject.TaskID)};
					}
				case DbOperation.Select:
					{
						return new DbParam[0];
					}
			}
			throw new InvalidOperationException("The database operation type is invalid");
		}

		protected override string GetCommand(DbOperation operation)
		{
			switch (operation)
			{
				case DbOperation.Select:
					{
						return RawSelectCommand;
					}
				case DbOperation.Insert:
					{
						return "insert into TaskScheduler(TaskId,Description,Period,PeriodValue,StartDate)" +
							"values(@TaskId,@Description,@Period,@PeriodValue,@StartDate)";
					}
				case DbOperation.Update:
					{	
						return "update TaskScheduler set Description=@Description,Period=@Period," +
							"PeriodValue=@PeriodValue,StartDate=@StartDate where TaskID=@TaskID";
					}
				case DbOperation.Delete:
					{
						return "delete from TaskScheduler where TaskID=@TaskID";
					}
			}
			throw new InvalidOperationException("The operation is invalid");
		}

		protected override CommandType GetCommandType(DbOperation operation)
		{
			return CommandType.Text;
		}

		public override Task Create()
		{
			Task t = new Task();
			// This back-reference lets tasks read by ConsumeResult call IsRunning, Update and
			// Delete; without it those calls throw InvalidOperationException.
			t.TaskScheduler = this;
			return t;
		}

		public override int Update(Task dataObject)
		{
			dataObject.TaskScheduler = this;
			return base.Update(dataObject);
		}

		public override int Insert(Task dataObject)
		{
			dataObject.TaskScheduler = this;
			return base.Insert(dataObject);
		}

		/// <summary>
		/// Creates the task scheduler
		/// </summary>
		/// <param name="dbConnectionManager"></param>
		public TaskScheduler(DbConnectionManager dbConnectionManager)
			:base(dbConnectionManager)
		{
		}

		private Task[] GetNotRunningTasks()
		{
			try
			{
				// Matches on IsRunning=false, so a row whose IsRunning is null is never picked up.
				// A database error yields an empty array, and the loop retries on its next pass.
				return Find(new string[] { "IsRunning" }, new object[] { false });
			}
			catch
			{
				return new Task[0];
			}
		}

		/// <summary>
		/// Handler exceptions are swallowed, and Finished is still attempted afterwards. If
		/// Finished itself fails, IsRunning stays set and the scheduler keeps skipping the task.
		/// </summary>
		private void Trigger(object data)
		{
			Task t = data as Task;
			try
			{
				if (taskStarted != null)
					taskStarted(this, new TaskSchedulerEventArgs(t));
			}
			catch
			{
			}
			finally
			{
				try
				{
					t.Finished();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Executes the task in another thread from the scheduler
		/// </summary>
		/// <param name="task"></param>
		public void ExecuteTask(Task task)
		{
			// Ignores the schedule. When the task is already running, Started throws and the call
			// quietly does nothing.
			try
			{
				task.Started();
				ThreadPool.QueueUserWorkItem(new WaitCallback(Trigger), task);
			}
			catch
			{
			}
		}

		private void SchedulerProc()
		{
			endThreadScheduler = new AutoResetEvent(false);
			try
			{
				while (true)
				{
					if (stop) break;
					try
					{
						// Now is taken once per pass. Example: Hourly with PeriodValue 2 and
						// LastRun 10:00 gives 12:00, so the task runs on the first pass at or
						// after 12:00. A Once task that has a LastRun gets null and is skipped.
						DateTime now = DateTime.Now;
						DateTime? nextRun;
						foreach (Task t in GetNotRunningTasks())
						{
							nextRun = t.CalcNextTime();
							if (nextRun != null)
							{
								if (now >= nextRun.Value)
								{
									try
									{
										// Started checks the database flag again before setting
										// it, so a task that is already marked as running is not
										// queued twice.
										t.Started();
										ThreadPool.QueueUserWorkItem(new WaitCallback(Trigger), t);
									}
									catch
									{
									}
								}
								if (stop) break;
							}
						}
					}
					catch
					{
					}
					if (stop) break;
					// The polling interval; a stop request can wait up to this long to take
					// effect.
					Thread.Sleep(2000);
				}
			}
			finally
			{
				try
				{
					// Runs however the loop ends, including through an exception.
					endThreadScheduler.Set();
				}
				catch
				{
				}
				finally
				{
					try
					{
						endThreadScheduler.Close();
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Starts the scheduler thread
		/// </summary>
		public void StartScheduler()
		{
			if (threadScheduler != null) throw new InvalidOperationException("The scheduler was already started");
			stop = false;
			threadScheduler = new Thread(new ThreadStart(SchedulerProc));
			threadScheduler.Start();
		}

		/// <summary>
		/// Stops the  scheduler thread
		/// </summary>
		public void StopScheduler()
		{
			if (threadScheduler == null) throw new InvalidOperationException("The scheduler was not started");
			stop = true;
			// Join waits until the loop sees the flag; tasks already queued on the pool are not
			// waited for.
			Thread.Sleep(2000);
			threadScheduler.Join();
			// Clearing the thread allows StartScheduler to be called again.
			threadScheduler = null;
			stop = false;
		}

		/// <summary>
		/// Finds a task by description
		/// </summary>
		/// <param name="description"></param>
		/// <returns></returns>
		public Task GetByDescription(string description)
		{
			// Matches the description exactly; a null description matches rows where Description
			// is null. Returns null when nothing matches.
			return FindFirst(new string[] { "Description" }, new object[] {description});
		}

		/// <summary>
		/// Occurs when the task is started
		/// </summary>
		public event EventHandler<TaskSchedulerEventArgs> TaskStarted
		{
			// Synchronized locks this instance while the delegate is changed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				taskStarted += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				taskStarted -= value;
			}
		}
	}

	/// <summary>
	/// Passes the started task to TaskStarted handlers; the internal constructor keeps creation
	/// inside the library.
	/// </summary>
	public sealed class TaskSchedulerEventArgs : EventArgs
	{
		private Task task;
		internal TaskSchedulerEventArgs(Task task)
		{
			this.task = task;
		}

		public Task Task
		{
			get { return task; }
		}
	}
}
