using System;
using System.IO;
using System.Threading;
using NETCommon.DataAccessLayer;
using NETCommon.DataAccessLayer.Tasks;

namespace DataAccessExample
{
    /// <summary>
    /// The example for the data-access library: a task table in a SQL Server Compact database
    /// file, listed through the TaskScheduler and a DbReader, then run by the scheduler.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: DataAccessExample.exe <database file>");
                return 1;
            }
            try
            {
                bool isNew = !File.Exists(args[0]);
                using (DbConnectionManager cm = DbConnectionManager.CreateSQLServerCE(args[0]))
                {
                    if (isNew)
                        CreateTasks(cm);

                    TaskScheduler scheduler = new TaskScheduler(cm);
                    foreach (Task t in scheduler.Select())
                        Console.WriteLine("Task {0} \"{1}\": {2}, next run {3}", t.TaskID, t.Description, t.Period, t.CalcNextTime()?.ToString() ?? "none");
                    Console.WriteLine("Found by description: task {0}", scheduler.GetByDescription("Weekly report").TaskID);
                    PrintLastRuns(cm);

                    scheduler.TaskStarted += delegate(object sender, TaskSchedulerEventArgs e)
                    {
                        Console.WriteLine("Started: task {0} \"{1}\"", e.Task.TaskID, e.Task.Description);
                    };
                    Console.WriteLine("Scheduler running for 5 seconds...");
                    scheduler.StartScheduler();
                    Thread.Sleep(5000);
                    scheduler.StopScheduler();
                    PrintLastRuns(cm);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// The table in one batch, then a task due now and one due in a week.
        /// </summary>
        static void CreateTasks(DbConnectionManager cm)
        {
            using (DbExecuteCommand ec = cm.CreateDbExecuteCommand())
            {
                ec.ExecuteBatch("create table TaskScheduler(TaskID int primary key, Description nvarchar(100), Period int, " +
                    "PeriodValue int, StartDate datetime, LastRun datetime null, IsRunning bit not null default 0)\r\nGO\r\n" +
                    "create index IX_TaskScheduler_Description on TaskScheduler(Description)\r\n");
                string insert = "insert into TaskScheduler(TaskID,Description,Period,PeriodValue,StartDate) values(@TaskID,@Description,@Period,@PeriodValue,@StartDate)";
                string[] names = { "@TaskID", "@Description", "@Period", "@PeriodValue", "@StartDate" };
                ec.ExecuteNonQuery(insert, names, new object[] { 1, "Clean temp folder", (int)TaskPeriod.Once, 1, DateTime.Now });
                ec.ExecuteNonQuery(insert, names, new object[] { 2, "Weekly report", (int)TaskPeriod.Weekly, 1, DateTime.Now });
            }
        }

        static void PrintLastRuns(DbConnectionManager cm)
        {
            using (DbExecuteCommand ec = cm.CreateDbExecuteCommand())
            using (DbReader r = ec.ExecuteReader("select TaskID, Description, LastRun from TaskScheduler order by TaskID"))
            {
                while (r.Read())
                    Console.WriteLine("Task {0} \"{1}\" last run: {2}", r.GetInt32("TaskID", 0), r.GetString("Description", ""),
                        r.IsDBNull("LastRun") ? "never" : r.GetDateTime("LastRun", DateTime.MinValue).ToString());
            }
        }
    }
}
