namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// The type of a data property's value; stored in XML as its number
	/// </summary>
	public enum DataPropertyType
	{
		Text,
		Numeric,
		DateTime,
		YesNo,
		Image
	}
}
