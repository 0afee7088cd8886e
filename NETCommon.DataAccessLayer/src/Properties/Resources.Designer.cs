namespace NETCommon.DataAccessLayer.Properties
{
	using System.Drawing;
	using System.Resources;

	/// <summary>
	/// The library's resources (Properties/Resources.resx)
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("NETCommon.DataAccessLayer.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// The image of the grid's Refresh button
		/// </summary>
		internal static Bitmap refresh
		{
			get { return (Bitmap)ResourceManager.GetObject("refresh"); }
		}
	}
}
