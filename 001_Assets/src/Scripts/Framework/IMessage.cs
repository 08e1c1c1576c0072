namespace Renvefen.Framework
{
    //  Marks a type that can be sent through Message.
    //
    public interface IMessage
    {
    }
}
