/*
 * Keeps a process-wide last-in, first-out list of cleanup callbacks and runs them when the
 * application domain unloads or the process exits. The static constructor creates one shared lock
 * and one instance. That instance's constructor hooks both shutdown events to a single method.
 * AddHandler pushes callbacks under the lock, and the shutdown method walks the stack under the
 * same lock, so registration and execution never interleave. An exception type with the standard
 * serialization constructor is declared alongside.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created first because the instance built on the next line subscribes to
            // shutdown events whose handler takes this lock.
            ModuleUninitializer.@lock = new object();
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // Prepares the handler now so it can be called inside the constrained region
                // during shutdown.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += eventHandler;
            AppDomain.CurrentDomain.ProcessExit += eventHandler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // Enumerating the Stack yields the most recently pushed handler first, so
                // callbacks registered as A then B run B, then A.
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }

        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }

    }
}
