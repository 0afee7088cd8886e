namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// The database operation a command or its parameters are built for
	/// </summary>
	public enum DbOperation
	{
		Select,
		Insert,
		Update,
		Delete
	}
}
