namespace Renvefen.Framework
{
    //  Sent when the game language changed.
    //
    public struct LanguageChangedMessage : IMessage
    {
    }
}
