// Stand-in for the outside MVVM library TS.MvvmLight: a behaviour attached to one element.
using System;
using System.Windows;

namespace TS.MvvmLight.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(DependencyObject associatedObject)
        {
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behaviour is attached already.");
            }
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
