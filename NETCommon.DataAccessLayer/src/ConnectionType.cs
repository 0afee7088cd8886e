namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// The database server a connection is made to; stored by name
	/// </summary>
	public enum ConnectionType
	{
		SQLServer,
		Oracle,
		SQLServerCompact
	}
}
