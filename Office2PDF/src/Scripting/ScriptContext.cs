using System;
using System.Collections.Generic;

namespace Office2PDF.Scripting
{
	/// <summary>
	/// Script context class
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ScriptContext
	{
		/// <summary>
		/// Script context dictionary parameters
		/// </summary>
		internal Dictionary<string, object> Parameters { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		public ScriptContext()
		{
			// The dictionary starts empty, so SkipConversion, RootFolder and FolderPath throw
			// KeyNotFoundException until they are set or copied in with CopyFrom.
			Parameters = new Dictionary<string, object>();
		}

		/// <summary>
		/// Get a parameter/object by key
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="defValue">DefValue</param>
		/// <returns>Object</returns>
		public object GetParam(string key, object defValue)
		{
			// A key that is present with a null value returns null, not defValue.
			return Parameters.ContainsKey(key) ? Parameters[key] : defValue;
		}

		/// <summary>
		/// Set a parameter/object by key
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="value">Value</param>
		public void SetParam(string key, object value)
		{
			Parameters[key] = value;
		}

		/// <summary>
		/// Copy the script context dictionary parameters from another dictionary
		/// </summary>
		/// <param name="other">Other dictionary</param>
		public void CopyFrom(Dictionary<string, object> other)
		{
			// Keys present in both dictionaries take the value from other, and keys found only
			// here are kept. A null other throws.
			foreach (var kv in other) Parameters[kv.Key] = kv.Value;
		}

		/// <summary>
		/// Gets/Sets whether the engines should skip file conversion 
		/// </summary>
		public bool SkipConversion
		{
			// The getter indexes the dictionary directly, with no default, and the cast throws if
			// a script stored a non-bool value under this key.
			get { return (bool)Parameters["SkipConversion"]; }
			set { Parameters["SkipConversion"] = value; }
		}

		/// <summary>
		/// Gets/Sets the root folder
		/// </summary>
		public string RootFolder
		{
			get { return (string)Parameters["RootFolder"]; }
			set { Parameters["RootFolder"] = value; }
		}

		/// <summary>
		/// Gets/Sets the folder path
		/// </summary>
		public string FolderPath
		{
			get { return (string)Parameters["FolderPath"]; }
			set { Parameters["FolderPath"] = value; }
		}

		/// <summary>
		/// Gets/Sets the file path
		/// </summary>
		public string FilePath
		{
			// Unlike the three properties above, the remaining properties fall back to a default
			// when the key is absent. This one yields an empty string.
			get { return (string)GetParam("FilePath", ""); }
			set { SetParam("FilePath", value); }
		}

		/// <summary>
		/// Gets/Sets the destination file
		/// </summary>
		public string DestinationFile
		{
			get { return (string)GetParam("DestinationFile", ""); }
			set { SetParam("DestinationFile", value); }
		}

		/// <summary>
		/// Gets/Sets the folder
		/// </summary>
		public IFolder Folder
		{
			get { return (IFolder)GetParam("Folder", null); }
			set { SetParam("Folder", value); }
		}

		/// <summary>
		/// Gets/Sets the destination file extension
		/// </summary>
		public string DestinationFileExt
		{
			// Without a value set, the extension reads as "pdf".
			get { return (string)GetParam("DestinationFileExt", "pdf"); }
			set { SetParam("DestinationFileExt", value); }
		}

		/// <summary>
		/// Gets/Sets the error
		/// </summary>
		public bool Error
		{
			// A missing key reads as false, but a stored value that is not a bool makes this cast
			// throw.
			get { return (bool)GetParam("Error", false); }
			set { SetParam("Error", value); }
		}

		/// <summary>
		/// Gets/Sets the error description
		/// </summary>
		public string ErrorDescription
		{
			get { return (string)GetParam("ErrorDescription", ""); }
			set { SetParam("ErrorDescription", value); }
		}
	}
}
