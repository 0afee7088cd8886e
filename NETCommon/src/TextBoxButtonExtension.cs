using System.ComponentModel;
using System.Windows.Forms;

namespace NETCommon
{
	/// <summary>
	/// A component that gives the button beside a text box its job (see VariableExtension and
	/// FileFolderBrowserExtension).
	/// </summary>
	public abstract class TextBoxButtonExtension : Component
	{
		private Button button;

		public TextBox TextBox { get; set; }

		public Button Button
		{
			get { return button; }
			set
			{
				if (button != null)
					button.Click -= Button_Click;
				button = value;
				if (button != null)
					button.Click += Button_Click;
			}
		}

		private void Button_Click(object sender, System.EventArgs e)
		{
			if (TextBox != null)
				OnButtonClick();
		}

		protected abstract void OnButtonClick();
	}
}
