// Stand-in for the outside purchase library TSEmbeddedPurchase: its registry of edition services.
// Nothing is bought here, so the free edition is what is registered.
using System;
using System.Collections.Generic;

namespace TSEmbeddedPurchase
{
    /// <summary>
    /// Marks the free edition; registered when nothing is bought.
    /// </summary>
    public interface IFreeEditionCustomer
    {
    }

    public static class ObjectContainer
    {
        private static readonly HashSet<Type> registered = new HashSet<Type> { typeof(IFreeEditionCustomer) };

        public static bool IsRegistered<T>()
        {
            lock (registered)
            {
                return registered.Contains(typeof(T));
            }
        }
    }

    /// <summary>
    /// Debug details of a migration start, as the purchase service reports them.
    /// </summary>
    public class MigrationStartInfo
    {
    }

    /// <summary>
    /// The maker's products the purchase service knows.
    /// </summary>
    public enum UserProductId
    {
        TyLDO
    }
}
