using System.Windows.Forms;

namespace NETCommon
{
	/// <summary>
	/// Attached to a button beside a text box: the button offers the Variables and the chosen one is
	/// inserted as %NAME% at the caret of the text box.
	/// </summary>
	public class VariableExtension : TextBoxButtonExtension
	{
		private string[] variables = new string[0];
		private char variableSeparator = '%';

		public string[] Variables
		{
			get { return variables; }
			set { variables = value ?? new string[0]; }
		}

		public char VariableSeparator
		{
			get { return variableSeparator; }
			set { variableSeparator = value; }
		}

		protected override void OnButtonClick()
		{
			if (variables.Length == 0)
				return;
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (string name in variables)
			{
				string variable = name;
				menu.Items.Add(variable, null, delegate { InsertVariable(variable); });
			}
			menu.Closed += delegate { Button.BeginInvoke(new MethodInvoker(menu.Dispose)); };
			menu.Show(Button, 0, Button.Height);
		}

		/// <summary>
		/// Replaces the selection of TextBox with the variable and puts the caret after it.
		/// </summary>
		internal void InsertVariable(string name)
		{
			string token = variableSeparator + name + variableSeparator;
			int start = TextBox.SelectionStart;
			TextBox.Text = TextBox.Text.Remove(start, TextBox.SelectionLength).Insert(start, token);
			TextBox.Select(start + token.Length, 0);
			TextBox.Focus();
		}
	}
}
