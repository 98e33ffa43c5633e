// Stand-in for the outside MVVM library TS.MvvmLight: in-process messages, delivered to the
// receivers registered for the message's type or for its token.
using System;
using System.Collections.Generic;

namespace TS.MvvmLight.Messaging
{
    public class Messenger
    {
        private readonly List<KeyValuePair<Type, Action<object>>> receivers = new List<KeyValuePair<Type, Action<object>>>();
        private readonly Dictionary<string, KeyValuePair<object, Func<object, object>>> tokenReceivers = new Dictionary<string, KeyValuePair<object, Func<object, object>>>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (receivers)
            {
                receivers.Add(new KeyValuePair<Type, Action<object>>(typeof(TMessage), message => action((TMessage)message)));
            }
        }

        public void Send(object message)
        {
            List<Action<object>> targets = new List<Action<object>>();
            lock (receivers)
            {
                foreach (KeyValuePair<Type, Action<object>> receiver in receivers)
                {
                    if (receiver.Key.IsInstanceOfType(message))
                    {
                        targets.Add(receiver.Value);
                    }
                }
            }
            foreach (Action<object> target in targets)
            {
                target(message);
            }
        }

        /// <summary>
        /// Registers the receiver of a token; a later registration of the same token replaces it.
        /// What the receiver returns is the answer SendSync gives.
        /// </summary>
        public void Register(object recipient, string token, Func<object, object> receiver)
        {
            lock (tokenReceivers)
            {
                tokenReceivers[token] = new KeyValuePair<object, Func<object, object>>(recipient, receiver);
            }
        }

        /// <summary>
        /// The recipient no longer receives the token (if it is still the one registered for it).
        /// </summary>
        public void Unregister(object recipient, string token)
        {
            lock (tokenReceivers)
            {
                if (tokenReceivers.TryGetValue(token, out var entry) && entry.Key == recipient)
                {
                    tokenReceivers.Remove(token);
                }
            }
        }

        public void Send(string token, object message = null)
        {
            SendSync<object, object>(token, message);
        }

        /// <summary>
        /// Delivers the message to the token's receiver and returns its answer; null when no one
        /// receives the token or the answer is of another type.
        /// </summary>
        public SyncMessage<TOut> SendSync<TIn, TOut>(string token, object message)
        {
            Func<object, object> receiver = null;
            lock (tokenReceivers)
            {
                if (tokenReceivers.TryGetValue(token, out var entry))
                {
                    receiver = entry.Value;
                }
            }
            return receiver?.Invoke(message) is TOut answer ? new SyncMessage<TOut> { Msg = answer } : null;
        }
    }

    /// <summary>
    /// The answer of a synchronous message.
    /// </summary>
    public class SyncMessage<T>
    {
        public T Msg { get; set; }
    }
}
