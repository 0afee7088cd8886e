using System;

namespace OCR
{
	/// <summary>
	/// Names an OCR engine class; OCREngineManager.CreateEngine finds engines by this name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class OCREngineAttribute : Attribute
	{
		public OCREngineAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
