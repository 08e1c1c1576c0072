namespace Renvefen.Framework
{
    //  Implemented by objects that draw their state in the runtime inspector.
    //
    public interface IRuntimeInspector
    {
        void OnRuntimeInspectorGUI(RuntimeInspectorArgs args);
    }
}
