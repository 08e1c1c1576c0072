namespace Renvefen.Framework
{
    //  How a sound stops: as its config says, or at once.
    //
    public enum SoundStopMode
    {
        AsAuthored,
        Hard
    }
}
