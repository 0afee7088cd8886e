namespace NETCommon.DataAccessLayer.Tasks
{
	using System;
	using System.Text;
    using System.Data;

	/// <summary>
	/// Represents system scheduled task
	/// </summary>
	public class Task : DbDataObject
	{
		private int id;
		private TaskPeriod period;
		private TaskScheduler scheduler;
		private int periodValue = 1;
		private DateTime startDate = DateTime.Now;
		private string description = "";
		private DateTime? lastRun = null;

		/// <summary>
		/// Default constructor 
		/// </summary>
		public Task()
		{
		}

        /// <summary>
        /// Missing values fall back to defaults: period zero, period value one, start date now.
        /// LastRun stays null when the column is null, which CalcNextTime reads as never run.
        /// </summary>
        public override void ReadFromDbReader(DbReader r)
		{
			id = r.GetInt32("TaskID", 0);
			period = (TaskPeriod)r.GetInt32("Period", 0);
			description = r.GetString("Description", "");
			startDate = r.GetDateTime("StartDate", DateTime.Now);
			periodValue = r.GetInt32("PeriodValue", 1);
			if (r.IsDBNull("LastRun"))
				lastRun = null;
			else
				lastRun = r.GetDateTime("LastRun", DateTime.Now);
		}

		/// <summary>
		/// Gets or sets the tasks ID
		/// </summary>
		public int TaskID
		{
			get {return id;}
			set{id=value;}
		}

		/// <summary>
		/// Gets or sets the tasks period
		/// </summary>
		public TaskPeriod Period
		{
			get { return period; }
			set { period = value; }
		}

		/// <summary>
		/// Gets or sets the tasks start time for scheduling
		/// </summary>
		public DateTime StartDate
		{
			get { return startDate; }
			set { startDate = value; }
		}

		/// <summary>
		/// Gets or sets the date of last run of the task
		/// </summary>
		public DateTime? LastRun
		{
			get { return lastRun; }
			set { lastRun = value; }
		}

		/// <summary>
		/// Gets or sets the tasks description
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value;}
		}

		/// <summary>
		/// Gets or sets the scheduler for this task instance
		/// </summary>
		public TaskScheduler TaskScheduler
		{
			get { return scheduler; }
			set { scheduler = value; }
		}

		/// <summary>
		/// Gets or sets the tasks period value (in conjunction with period property)
		/// </summary>
		public int PeriodValue
		{
			get { return periodValue; }
			set { periodValue = value; }
		}

		/// <summary>
		/// Calculates the next time when the tasks should be executed
		/// </summary>
		/// <returns></returns>
		public DateTime? CalcNextTime()
		{
			// The next time counts from the last run, or from the start date if the task has never
			// run. For example, a daily task with PeriodValue 2 that last ran at 10:00 on the 1st
			// is due at 10:00 on the 3rd.
			DateTime nextTime = LastRun == null ? StartDate : LastRun.Value;
			switch (Period)
			{
				case TaskPeriod.Once:
					{
						// A one-off task is due at its start date until it has run once; after
						// that it returns null and is never scheduled again.
						if (lastRun != null)
							return null;
						break;
					}
				case TaskPeriod.Minutely: {nextTime = nextTime.AddMinutes(PeriodValue);break;}
				case TaskPeriod.Hourly: {nextTime =nextTime.AddHours(PeriodValue);break;}
				case TaskPeriod.Daily: {nextTime = nextTime.AddDays(PeriodValue);break;}
				case TaskPeriod.Weekly: {nextTime = nextTime.AddDays(PeriodValue*7);break;}
				case TaskPeriod.Monthly: {nextTime = nextTime.AddMonths(PeriodValue);break;}
			}
			// An unlisted period returns the base time unchanged, so the task is due on every
			// pass.
			return nextTime;
		}

		/// <summary>
		/// Indicates whether the task is already running
		/// </summary>
		/// <returns></returns>
		public bool IsRunning()
		{
			// Every database check needs the scheduler's connection, so a task not created or
			// saved through a scheduler cannot run.
			if (TaskScheduler == null) throw new InvalidOperationException();
			using (DbExecuteCommand ec = TaskScheduler.ConnectionManager.CreateDbExecuteCommand())
			{
				ec.BeginTransaction();
				try
				{
					object ret = ec.ExecuteScalar("select IsRunning from TaskScheduler where TaskID=@TaskID", CommandType.Text, 
						new string[]{"@TaskID"}, new object[]{TaskID});
					// A missing row or null flag counts as not running.
					if (ret == null || ret == DBNull.Value) return false;
					ec.CommitTransaction();
					return Convert.ToBoolean(ret);
				}
				catch
				{
					try
					{
						ec.RollbackTransaction();
					}
					catch
					{
					}
					// A failure while reading the flag is passed on, so Started does not run the task.
					throw;
				}
				finally
				{
					ec.EndTransaction();
				}
			}
		}

		/// <summary>
		/// Setting running to false also stamps LastRun with the current time, in memory and in the
		/// table. That stamp is what moves CalcNextTime forward.
		/// </summary>
		private void SetRunning(bool running)
		{
			if (TaskScheduler == null) throw new InvalidOperationException();
			using (DbExecuteCommand ec = TaskScheduler.ConnectionManager.CreateDbExecuteCommand())
			{
				ec.BeginTransaction();
				try
				{
					DateTime now = DateTime.Now;
					if (running)
					{
						ec.ExecuteNonQuery("update TaskScheduler set IsRunning=@IsRunning where TaskID=@TaskID",
												new string[] {"@IsRunning", "@TaskID"},
												new object[] {running, TaskID});
					}
					else
					{
						ec.ExecuteNonQuery("update TaskScheduler set IsRunning=@IsRunning,LastRun=@LastRun where TaskID=@TaskID",
												new string[] {"@IsRunning", "@LastRun", "@TaskID"},
												new object[] {running, now, TaskID});
					}
					ec.CommitTransaction();
					if (!running) lastRun = now;
				}
				catch 
				{
					ec.RollbackTransaction();
					throw;
				}
				finally
				{
					ec.EndTransaction();
				}
			}
		}

		/// <summary>
		/// Sets the in progress task to be run 
		/// </summary>
		public void Started()
		{
			// The check and the update run in separate transactions, so two callers can both pass
			// the check before either one sets the flag.
			if (IsRunning()) throw new InvalidOperationException("The task already running");
			SetRunning(true);
		}

        /// <summary>
        /// Stopps running task
        /// </summary>
		public void Finished()
		{
			if (IsRunning() == false) throw new InvalidOperationException("The task was not started");
			SetRunning(false);
		}

		/// <summary>
		/// Update the task into the scheduler
		/// </summary>
		public void Update()
		{
			if (TaskScheduler == null) throw new InvalidOperationException("The TaskScheduler was not set");
			TaskScheduler.Update(this);
		}

		/// <summary>
		/// Deletes the task from the scheduler
		/// </summary>
		public void Delete()
		{
			if (TaskScheduler == null) throw new InvalidOperationException("The TaskScheduler was not set");
			TaskScheduler.Delete(this);
		}

		/// <summary>
		/// Executes the task now in another thread
		/// </summary>
		public void ExecuteNow()
		{
			if (TaskScheduler == null) throw new InvalidOperationException("The TaskScheduler was not set");
			TaskScheduler.ExecuteTask(this);
		}
	}
}
