using System;
using Xunit;
using NETCommon.DataAccessLayer.Tasks;

namespace Tests
{
    public class DataAccessTests
    {
        [Fact]
        public void TaskNextRunCountsFromLastRun()
        {
            Task t = new Task { Period = TaskPeriod.Daily, PeriodValue = 2, StartDate = new DateTime(2020, 1, 1, 10, 0, 0) };
            Assert.Equal(new DateTime(2020, 1, 3, 10, 0, 0), t.CalcNextTime());
        }
    }
}
