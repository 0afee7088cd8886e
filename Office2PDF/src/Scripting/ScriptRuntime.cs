using System;
using System.Text;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

using WSHEngine;

namespace Office2PDF.Scripting
{
	/// <summary>
	/// Compiled script runtime class
	/// </summary>
	public class ScriptRuntime : IDisposable
	{
		private CodeDomProvider codeDomProvider;
		private CompilerParameters compilerParameters;
		private ScriptEngineClass vbScriptEngine;
		private List<string> sourceCodes;

		/// <summary>
		/// Gets the script type
		/// </summary>
		public ScriptType Type { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Script type</param>
		public ScriptRuntime(ScriptType type)
		{
			Type = type;

			//Create script compiler for appropriate compiled scripting type
			switch (Type)
			{
				//C#
				case ScriptType.CSharp:
					codeDomProvider = CodeDomProvider.CreateProvider("CSharp");
					break;
				//VB.NET
				case ScriptType.VBNET:
					codeDomProvider = CodeDomProvider.CreateProvider("VB");
					break;
				//VBScript
				case ScriptType.VBScript:
					// The VBScript path never creates a CodeDOM provider, so Compile must not be
					// called for this type. CompileVBScript and CallMethod are meant for it
					// instead.
					vbScriptEngine = new ScriptEngineClass();
					vbScriptEngine.Init("VBScript", 0);
					break;
				default:
					throw new ArgumentOutOfRangeException("Invalid script type");
			}

			//Setup script compiler parameters
			compilerParameters = new CompilerParameters();
			compilerParameters.GenerateExecutable = false;
			compilerParameters.GenerateInMemory = true;
			compilerParameters.TempFiles = new TempFileCollection(Path.GetTempPath(), false);
			// The compiled script runs in memory with the entry assembly's evidence.
			// GetEntryAssembly returns null when there is no managed entry point, and then this
			// line throws.
			compilerParameters.Evidence = Assembly.GetEntryAssembly().Evidence;

			sourceCodes = new List<string>();
		}

		/// <summary>
		/// Add reference
		/// </summary>
		/// <param name="reference">Reference</param>
		public void AddReference(string reference)
		{
			compilerParameters.ReferencedAssemblies.Add(reference);
		}

		/// <summary>
		/// Add references
		/// </summary>
		/// <param name="references">References</param>
		public void AddReference(string[] references)
		{
			compilerParameters.ReferencedAssemblies.AddRange(references);
		}

		/// <summary>
		/// Add source code to compiler
		/// </summary>
		/// <param name="sourceCode">Source code</param>
		public void AddCode(string sourceCode)
		{
			sourceCodes.Add(sourceCode);
		}

		/// <summary>
		/// Compile script code and return assembly
		/// </summary>
		public Assembly Compile(ScriptContext scriptContext)
		{
			try
			{
				//Compile script code
				CompilerResults results = codeDomProvider.CompileAssemblyFromSource(compilerParameters, sourceCodes.ToArray());

				//Check whether the compilation produced errors
				if (results.Errors.HasErrors)
				{
					string s = "";

					foreach (CompilerError ce in results.Errors)
					{
						s += ce.ToString() + "\r\n";
					}

					// This shows a modal dialog, so the call blocks until the user closes it
					// before the exception is thrown.
					MessageBox.Show(s);
					throw new ScriptRuntimeException("Failed to run script. Syntax error");

				}

				return results.CompiledAssembly;
			}
			catch (ScriptRuntimeException ex)
			{
				// ScriptRuntimeException is caught here first so the next handler does not wrap it
				// a second time.
				throw ex;
			}
			catch (Exception ex)
			{
				// Any other failure, including a null provider when the type is VBScript, comes
				// out as a ScriptRuntimeException with the cause kept as the inner exception.
				throw new ScriptRuntimeException("Failed to run script", ex);
			}
		}

		/// <summary>
		/// Compile a script source for VBScript
		/// </summary>
		/// <param name="source">Source</param>
		public void CompileVBScript(string source)
		{
			// The engine reports failure with a zero return value rather than by throwing.
			if (vbScriptEngine.LoadScript(source) == 0)
				throw new ScriptRuntimeException("Failed to load script");
		}

		/// <summary>
		/// Call a method for VBScript
		/// </summary>
		public void CallMethod(string methodName, ScriptContext context)
		{
			// The context object is passed to the script engine, which is why ScriptContext is
			// marked COM-visible with AutoDispatch.
			if (vbScriptEngine.CallMethod(methodName, context) == 0)
				throw new ScriptRuntimeException("Failed to run script");
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			// Each cleanup step swallows its own errors and clears the field, so Dispose never
			// throws and can be called more than once.
			if( this.codeDomProvider != null ) {
				try 
				{
					try 
					{
						this.codeDomProvider.Dispose();
					} 
					catch 
					{
					}			
				} 
				finally 
				{
					this.codeDomProvider = null;
				}
			}
			this.compilerParameters = null;
			if(this.vbScriptEngine != null) 
			{
				try 
				{
					try 
					{
						this.vbScriptEngine.UnloadScript();
					} 
					catch 
					{
					}			
				} 
				finally 
				{
					try 
					{
						// FinalReleaseComObject drops every runtime-callable-wrapper reference at
						// once. Calling the engine after this point fails.
						Marshal.FinalReleaseComObject(this.vbScriptEngine);
					} 
					catch 
					{
					}			
					this.vbScriptEngine = null;
				}
			}
		}

		/// <summary>
		/// Create class
		/// </summary>
		public static string CreateClass(string className, string methodBody, ScriptType type)
		{
			StringBuilder sb = new StringBuilder();

			// For any other type, including VBScript, nothing is appended and the result is an
			// empty string.
			if (type == ScriptType.CSharp)
			{
				// The class is declared without an access modifier, so it is internal. methodBody
				// must already hold complete member declarations in the target language.
				sb.Append(String.Format("class {0} ", className) + "{\r\n");

				sb.Append(methodBody);

				sb.AppendLine();
				sb.AppendLine("}\r\n");
			}
			else if (type == ScriptType.VBNET)
			{
				sb.Append(String.Format("Class {0} ", className) + "\r\n");

				sb.Append(methodBody);

				sb.AppendLine();
				sb.AppendLine("End Class\r\n");
			}

			return sb.ToString();
		}
	}

	/// <summary>
	/// Exception thrown by compiled script methods
	/// </summary>
	public class ScriptRuntimeException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ScriptRuntimeException()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message</param>
		public ScriptRuntimeException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public ScriptRuntimeException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
