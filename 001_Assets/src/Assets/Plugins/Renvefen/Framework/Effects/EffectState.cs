namespace Renvefen.Framework
{
    //  State of an EffectRoot.
    //
    public enum EffectState
    {
        None,
        PlayDelay,
        Playing,
        Stopping,
        Done
    }
}
