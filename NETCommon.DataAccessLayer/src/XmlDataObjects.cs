namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// The collection of XmlDataObjects
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class XmlDataObjects<T> : XmlDataObjectCollection<T> where T : XmlDataObject
	{
	}
}
