namespace Renvefen.Framework
{
    //  Receives the messages of type T it subscribed to.
    //
    public interface IMessageReceiver<T>
    {
        void OnReceiveMessage(T message);
    }
}
