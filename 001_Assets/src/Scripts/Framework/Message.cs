using System.Collections.Generic;

namespace Renvefen.Framework
{
    /// <summary>
    /// This is a static publish/subscribe hub in which each message type T has its own receiver
    /// lists.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Each T's static constructor adds that T's reset handler to the ResetMessageSystemMessage
        /// channel. Sending that message then clears the regular receivers of every T touched so
        /// far.
        /// </summary>
        private static class MessageInternal<T> where T : IMessage
        {
            /// <summary>
            /// A list of receivers to forward messages of type T to
            /// </summary>
            private static List<IMessageReceiver<T>> s_ReceiverList = new List<IMessageReceiver<T>>();

            /// <summary>
            /// A list of receivers that will forever linger and that will never be automatically unsubscribed from the message system
            /// </summary>
            private static List<IMessageReceiver<T>> s_PermanentReceiverList = new List<IMessageReceiver<T>>();

            /// <summary>
            /// A special message system that has one job: to reset the message system.
            /// Permanent receivers must subscribe to this system in order to clear the message system when it is reset.
            /// </summary>
            private static ResetMessageSystemMessageHandler s_ResetMessageSystemHandler = new ResetMessageSystemMessageHandler();

            /// <summary>
            /// A message receiver that is going to clear the message system when the system is reset.
            /// </summary>
            private class ResetMessageSystemMessageHandler : IMessageReceiver<ResetMessageSystemMessage>
            {
                /// <summary>
                /// Only the regular list is replaced, so permanent receivers of T survive a reset.
                /// </summary>
                public void OnReceiveMessage(ResetMessageSystemMessage message)
                {
                    // Reset the system
                    s_ReceiverList = new List<IMessageReceiver<T>>();
                }
            }

            /// <summary>
            /// Static constructor
            /// </summary>
            static MessageInternal()
            {
                // Add the 'mega receiver'
                MessageInternal<ResetMessageSystemMessage>.AddPermanentListener(s_ResetMessageSystemHandler);
            }

            public static void AddListener(IMessageReceiver<T> listener)
            {
                // Duplicates are allowed, and a receiver added twice is called twice per message.
                s_ReceiverList.Add(listener);
            }

            public static void RemoveListener(IMessageReceiver<T> listener)
            {
                // This removes one occurrence only.
                s_ReceiverList.Remove(listener);
            }

            public static void AddPermanentListener(IMessageReceiver<T> listener)
            {
                s_PermanentReceiverList.Add(listener);
            }

            public static void RemovePermanentListener(IMessageReceiver<T> listener)
            {
                s_PermanentReceiverList.Remove(listener);
            }

            public static void Send(T message)
            {
                // Permanent receivers hear each message before regular ones.
                Send(message, s_PermanentReceiverList);
                Send(message, s_ReceiverList);
            }

            private static void Send(T message, List<IMessageReceiver<T>> list)
            {
                // Walking backward lets a receiver remove itself during its callback. Receivers
                // added during dispatch wait for the next message, and calls run in reverse
                // subscription order.
                for(int index = list.Count - 1; index >= 0; index--)
                {
                    IMessageReceiver<T> receiver = list[index];
                    // Null entries are pruned as they are met.
                    if (receiver == null)
                    {
                        // Receiver is no longer there, remove it
                        list.RemoveAt(index);
                        continue;
                    }
                    
                    receiver.OnReceiveMessage(message);
                }
            }
        }

        public static void Send<T>(T message) where T : IMessage
        {
            MessageInternal<T>.Send(message);
        }

        public static void Subscribe<T>(IMessageReceiver<T> listener) where T : IMessage
        {
            MessageInternal<T>.AddListener(listener);
        }

        public static void Unsubscribe<T>(IMessageReceiver<T> listener) where T : IMessage
        {
            MessageInternal<T>.RemoveListener(listener);
            // Removing from both lists means this also ends permanent subscriptions.
            MessageInternal<T>.RemovePermanentListener(listener);
        }

        public static void PermanentSubscribe<T>(IMessageReceiver<T> listener) where T : IMessage
        {
            MessageInternal<T>.AddPermanentListener(listener);
        }
    }
}
