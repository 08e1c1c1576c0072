namespace Renvefen.Framework
{
    //  Arguments of IRuntimeInspector.OnRuntimeInspectorGUI.
    //
    public class RuntimeInspectorArgs
    {
    }
}
