using System.Drawing;
using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// Lays out the captioned rows of the settings controls.
	/// </summary>
	internal static class Fields
	{
		public const int LabelWidth = 90;
		public const int RowHeight = 27;

		/// <summary>
		/// Adds a caption in row <paramref name="row"/> and the given input control beside it,
		/// stretched to the right edge less <paramref name="rightSpace"/>.
		/// </summary>
		public static T Add<T>(Control parent, string caption, int row, T input, int rightSpace) where T : Control
		{
			Label label = new Label();
			label.Text = caption;
			label.AutoSize = false;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.SetBounds(0, row * RowHeight, LabelWidth, 21);
			input.SetBounds(LabelWidth, row * RowHeight, parent.Width - LabelWidth - rightSpace, 21);
			input.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			parent.Controls.Add(label);
			parent.Controls.Add(input);
			return input;
		}
	}
}
