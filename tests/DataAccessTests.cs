using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using NETCommon.DataAccessLayer;
using NETCommon.DataAccessLayer.Tasks;

namespace Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Reads and writes the two fields as child elements. Amount is a short, so the Int32 that
        /// is read gets narrowed; 500, the largest amount used here, fits.
        /// </summary>
        public class Item : XmlDataObject
        {
            public string Name { get; set; }
            public short Amount { get; set; }

            public override void ReadFromXml(XmlElement el)
            {
                ElementRW r = new ElementRW(el);
                Name = r.GetString("Name");
                Amount = (short)r.GetInt32("Amount");
            }

            public override void WriteToXml(XmlWriter writer, bool writeElement)
            {
                using (ElementRW w = new ElementRW(writer, writeElement ? "Item" : ""))
                {
                    writer.WriteElementString("Name", Name);
                    writer.WriteElementString("Amount", Amount.ToString());
                }
            }
        }

        public class Items : XmlDataObjectsEx<Item>
        {
            protected override string ElementName { get { return "Item"; } }
            protected override string CollectionName { get { return "Items"; } }
            public override Item CreateElement() { return new Item(); }
        }

        /// <summary>
        /// The names differ in case and the amounts grow tenfold (5, 50, 500), so each filter below
        /// selects a different subset.
        /// </summary>
        static Items MakeItems()
        {
            Items items = new Items();
            items.Add(new Item { Name = "Report", Amount = 5 });
            items.Add(new Item { Name = "report-old", Amount = 50 });
            items.Add(new Item { Name = "Invoice", Amount = 500 });
            return items;
        }

        [Fact]
        public void CollectionXmlRoundTripKeepsItemsInOrder()
        {
            Items copy = new Items();
            // ToXml with false is expected to write the whole collection as one document that
            // FromXml reads back in the same order.
            copy.FromXml(MakeItems().ToXml(ConformanceLevel.Document, false));
            Assert.Equal(new[] { "Report", "report-old", "Invoice" }, Array.ConvertAll(copy.ToArray(), i => i.Name));
            Assert.Equal(500, copy[2].Amount);
        }

        /// <summary>
        /// The cases expect = on a text to match a prefix regardless of case (rep finds Report and
        /// report-old), * to stand for any run of characters, and &lt; and &gt; to compare numbers.
        /// Name&gt;a selects nothing.
        /// </summary>
        [Theory]
        [InlineData("Name=rep", "Report,report-old")]
        [InlineData("Name=*o*e*", "Invoice")]
        [InlineData("Amount<50", "Report")]
        [InlineData("Amount>5", "report-old,Invoice")]
        [InlineData("Name>a", "")]
        public void CollectionFilter(string filter, string expected)
        {
            Items items = MakeItems();
            items.Filter = filter;
            Assert.Equal(expected, string.Join(",", Array.ConvertAll(items.ToArray(), i => i.Name)));
            // Removing the filter must bring back all three items, so a filter only hides items
            // and never deletes them.
            items.RemoveFilter();
            Assert.Equal(3, items.Count);
        }

        [Fact]
        public void EditsMadeWhileFilteredStayOnceTheFilterIsRemoved()
        {
            Items items = MakeItems();
            // Only report-old and Invoice pass, so index 0 below is report-old, not Report.
            items.Filter = "Amount>5";
            items.Add(new Item { Name = "Added", Amount = 9 });
            items.Remove(items[0]);
            // The added item comes after the existing ones and the removed one stays gone. Report,
            // hidden during the edits, is back in its place.
            items.RemoveFilter();
            Assert.Equal("Report,Invoice,Added", string.Join(",", Array.ConvertAll(items.ToArray(), i => i.Name)));
        }

        [Fact]
        public void ABoundGridFollowsEachChangeOnce()
        {
            Items items = MakeItems();
            List<ListChangedType> changes = new List<ListChangedType>();
            using (Form form = new Form())
            {
                BindingSource source = new BindingSource(items, null);
                DataGridView grid = new DataGridView { DataSource = source };
                form.Controls.Add(grid);
                form.Show();
                // Subscribed after the grid is bound and shown, so the binding itself adds nothing
                // to the list.
                items.ListChanged += (s, e) => changes.Add(e.ListChangedType);
                source.Add(new Item { Name = "Added" });
                source.Insert(0, new Item { Name = "Inserted" });
                source.RemoveAt(0);
                source.Remove(items[0]);
                ((IList)items)[0] = new Item { Name = "Set" };
                items.AddRange(new[] { new Item { Name = "More" } });
                // Of the items left (Set, Invoice, Added, More), only Invoice has a non-zero
                // amount, so it leads the descending order.
                source.Sort = "Amount DESC";
                Assert.Equal(items.Count, grid.Rows.Count);
                Assert.Equal("Invoice", grid.Rows[0].Cells["Name"].Value);
            }
            // One event per edit. Add and Insert give ItemAdded, RemoveAt and Remove give
            // ItemDeleted, and setting through the indexer gives ItemChanged. AddRange and the
            // sort each give a single Reset.
            Assert.Equal("ItemAdded,ItemAdded,ItemDeleted,ItemDeleted,ItemChanged,Reset,Reset", string.Join(",", changes));
        }

        [Fact]
        public void ALoneStarMatchesAnyTextButNoText()
        {
            // A lone star is expected to need at least one character, while ^* also accepts empty
            // text.
            Assert.True(Wildcard.CheckString("x", "*"));
            Assert.False(Wildcard.CheckString("", "*"));
            Assert.True(Wildcard.CheckString("", "^*"));
        }

        [Fact]
        public void ParseBatchSplitsOnGoLines()
        {
            // GO lines split regardless of case, and the empty batch between GO and go is dropped.
            // A go padded with spaces is not a separator, so it stays in the text.
            string[] parts = DbExecuteCommand.ParseBatch("create table A(x int)\r\nGO\r\ngo\r\ninsert into A values(1)\r\n go \r\n");
            Assert.Equal(new[] { "create table A(x int)\r\n", "insert into A values(1)\r\n go \r\n" }, parts);
        }

        [Theory]
        [InlineData(TaskPeriod.Once, null, "2020-01-01 10:00")]
        [InlineData(TaskPeriod.Once, "2020-01-01 10:00", null)]
        [InlineData(TaskPeriod.Minutely, "2020-01-05 10:00", "2020-01-05 10:02")]
        [InlineData(TaskPeriod.Hourly, "2020-01-05 10:00", "2020-01-05 12:00")]
        [InlineData(TaskPeriod.Daily, "2020-01-05 10:00", "2020-01-07 10:00")]
        [InlineData(TaskPeriod.Weekly, "2020-01-05 10:00", "2020-01-19 10:00")]
        [InlineData(TaskPeriod.Monthly, null, "2020-03-01 10:00")]
        public void TaskNextRunTime(TaskPeriod period, string lastRun, string expected)
        {
            // Every case has a period value of 2 and starts on 1 January at 10:00. Once runs at
            // the start and never again after it has run. The others add two units to the last
            // run: 10:00 gives 10:02, 12:00, two days later or two weeks later. Monthly with no
            // last run adds two months to the start.
            Task t = new Task { Period = period, PeriodValue = 2, StartDate = new DateTime(2020, 1, 1, 10, 0, 0) };
            if (lastRun != null)
                t.LastRun = DateTime.Parse(lastRun);
            Assert.Equal(expected == null ? (DateTime?)null : DateTime.Parse(expected), t.CalcNextTime());
        }

        [Fact]
        public void SchedulerOnCompactDatabaseRunsADueTask()
        {
            // A unique file in the temp folder, deleted in finally whatever the outcome.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdf");
            try
            {
                DbConnectionManager cm = DbConnectionManager.CreateSQLServerCE(db);
                using (DbExecuteCommand ec = cm.CreateDbExecuteCommand())
                {
                    // The batch ends with a GO line. LastRun may be null and IsRunning starts at
                    // 0.
                    ec.ExecuteBatch("create table TaskScheduler(TaskID int primary key, Description nvarchar(100), Period int, " +
                        "PeriodValue int, StartDate datetime, LastRun datetime null, IsRunning bit not null default 0)\r\nGO\r\n");
                    // The start is a day ahead, so the task isn't due yet and CalcNextTime below
                    // still lies in the future.
                    ec.ExecuteNonQuery("insert into TaskScheduler(TaskID,Description,Period,PeriodValue,StartDate) values(@TaskID,@Description,@Period,@PeriodValue,@StartDate)",
                        new[] { "@TaskID", "@Description", "@Period", "@PeriodValue", "@StartDate" },
                        new object[] { 7, "cleanup", (int)TaskPeriod.Daily, 1, DateTime.Now.AddDays(1) });
                }

                TaskScheduler scheduler = new TaskScheduler(cm);
                Task task = scheduler.GetByDescription("cleanup");
                Assert.Equal(7, task.TaskID);
                // A null value is expected to match the task's null LastRun, since it has not run
                // yet.
                Assert.Equal(7, scheduler.FindFirst(new[] { "Description", "LastRun" }, new object[] { "cleanup", null }).TaskID);
                Assert.Single(scheduler.Find(new[] { "LastRun" }, null));
                Assert.True(task.CalcNextTime() > DateTime.Now);

                // Turned into a one-off task that was due a minute ago, so the scheduler starts it
                // at once. Update returns the one row changed.
                task.Period = TaskPeriod.Once;
                task.StartDate = DateTime.Now.AddMinutes(-1);
                Assert.Equal(1, scheduler.Update(task));

                ManualResetEvent ran = new ManualResetEvent(false);
                scheduler.TaskStarted += (s, e) => { if (e.Task.TaskID == 7) ran.Set(); };
                scheduler.StartScheduler();
                // Waits at most 15 seconds. The scheduler is stopped before the assert, so a
                // failed wait doesn't leave it running.
                bool started = ran.WaitOne(15000);
                scheduler.StopScheduler();
                Assert.True(started);

                Task after = scheduler.GetObjectByID(7);
                // After the run LastRun is set, and a Once task that has run has no next time.
                Assert.NotNull(after.LastRun);
                Assert.Null(after.CalcNextTime());

                // A flag that can't be set fails the start instead of running the task unmarked.
                using (DbExecuteCommand ec = cm.CreateDbExecuteCommand())
                    ec.ExecuteNonQuery("create trigger NoUpdates before update on TaskScheduler begin select raise(abort, 'read only'); end", null, null);
                // The trigger uses SQLite's syntax and aborts every update of the table.
                Assert.ThrowsAny<Exception>(() => after.Started());
                // The failed update leaves the task not running.
                Assert.False(after.IsRunning());
            }
            finally
            {
                File.Delete(db);
            }
        }
    }
}
