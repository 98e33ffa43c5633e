// Stand-in for the outside MVVM library TS.MvvmLight: in-process messages, delivered to the
// receivers registered for the message's type.
using System;
using System.Collections.Generic;

namespace TS.MvvmLight.Messaging
{
    public class Messenger
    {
        private readonly List<KeyValuePair<Type, Action<object>>> receivers = new List<KeyValuePair<Type, Action<object>>>();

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
    }
}
