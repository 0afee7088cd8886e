namespace NETCommon.DataAccessLayer.Tasks
{
	/// <summary>
	/// How often a scheduled task runs; stored as its number in the column "Period"
	/// </summary>
	public enum TaskPeriod
	{
		Once,
		Minutely,
		Hourly,
		Daily,
		Weekly,
		Monthly
	}
}
