/*
 * Kinds of folder script: two compiled languages and VBScript.
 */
namespace Office2PDF.Scripting
{
    public enum ScriptType
    {
        CSharp,
        VBNET,
        VBScript
    }
}
