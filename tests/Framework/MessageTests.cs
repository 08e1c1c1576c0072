/*
 * Checks the static Message hub with a Ping receiver: delivery stops at Unsubscribe, and a
 * ResetMessageSystemMessage clears ordinary subscriptions but keeps permanent ones.
 */
using System.Collections.Generic;
using Renvefen.Framework;
using Xunit;

namespace Tests.Framework
{
	public class MessageTests : FrameworkTest
	{
		public struct Ping : IMessage
		{
			public int value;
		}

		sealed class Receiver : IMessageReceiver<Ping>
		{
			/// <summary>
			/// Holds the values in the order they arrived, so one list assert checks both which
			/// pings came and their order.
			/// </summary>
			public readonly List<int> got = new List<int>();

			public void OnReceiveMessage(Ping _message)
			{
				got.Add(_message.value);
			}
		}

		[Fact]
		public void SubscribedReceiverGetsMessagesUntilItUnsubscribes()
		{
			Receiver receiver = new Receiver();
			Message.Subscribe(receiver);
			Message.Send(new Ping { value = 1 });
			Message.Unsubscribe(receiver);
			Message.Send(new Ping { value = 2 });
			Assert.Equal(new[] { 1 }, receiver.got);
		}

		[Fact]
		public void ResetMessageDropsAllButThePermanentReceivers()
		{
			Receiver normal = new Receiver(), permanent = new Receiver(), unsubscribed = new Receiver();
			Message.Subscribe(normal);
			Message.PermanentSubscribe(permanent);
			Message.PermanentSubscribe(unsubscribed);
			// A permanent receiver that unsubscribes stays gone, and the reset that follows does
			// not bring it back.
			Message.Unsubscribe(unsubscribed);
			Message.Send(new ResetMessageSystemMessage());
			Message.Send(new Ping { value = 3 });
			Assert.Empty(normal.got);
			Assert.Equal(new[] { 3 }, permanent.got);
			Assert.Empty(unsubscribed.got);
		}
	}
}
