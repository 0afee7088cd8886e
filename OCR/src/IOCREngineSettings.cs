using System.Windows.Forms;
using System.Xml;

namespace OCR
{
	public interface IOCREngineSettings
	{
		/// <summary>el is the element that directly contains the engine's sections.</summary>
		void LoadFromXml(XmlElement el);
		/// <summary>writeElement wraps the sections in the engine's own element.</summary>
		void SaveToXml(XmlWriter writer, bool writeElement);
		/// <summary>The edits apply only when the dialog returns OK.</summary>
		DialogResult ShowDialog(IWin32Window parent);
	}

	/// <summary>
	/// Settings reachable by name: GetSetting returns null for an unknown name, PutSetting throws
	/// NotSupportedException.
	/// </summary>
	public interface IOCREngineSettings2 : IOCREngineSettings
	{
		object GetSetting(string settingName);
		void PutSetting(string settingName, object value);
	}
}
