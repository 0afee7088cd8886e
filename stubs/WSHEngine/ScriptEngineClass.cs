// Stand-in for WSHEngine.ScriptEngineClass, the COM interop of the Windows script control that
// runs VBScript folder scripts. No VBScript engine exists here, so loading or calling a script
// reports failure (0), as the control does when its engine is missing.
namespace WSHEngine
{
	public class ScriptEngineClass
	{
		public void Init(string language, int flags)
		{
		}

		public int LoadScript(string source)
		{
			return 0;
		}

		public int CallMethod(string name, object argument)
		{
			return 0;
		}

		public void UnloadScript()
		{
		}
	}
}
