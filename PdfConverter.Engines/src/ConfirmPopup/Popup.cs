namespace ConfirmPopup
{
	/// <summary>
	/// A dialog window to confirm, known by its caption.
	/// </summary>
	public class Popup
	{
		public string Caption { get; set; }

		/// <summary>
		/// The whole caption, without regard to case or surrounding blanks.
		/// </summary>
		internal bool Matches(string caption)
		{
			return !string.IsNullOrEmpty(Caption) && string.Equals(Caption.Trim(), (caption ?? "").Trim(), System.StringComparison.OrdinalIgnoreCase);
		}
	}
}
