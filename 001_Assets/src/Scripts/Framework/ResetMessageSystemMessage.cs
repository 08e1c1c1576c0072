namespace Renvefen.Framework
{
    //  Sent to reset the message system.
    //
    public struct ResetMessageSystemMessage : IMessage
    {
    }
}
