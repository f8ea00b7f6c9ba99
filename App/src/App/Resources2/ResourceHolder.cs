/*
 * Holds one FileExchangeBase, made during construction by asking the PageStore instance for its
 * factory and that factory for an exchange, and disposes it in Dispose. The static helpers pass
 * each step's result as object and cast it back, so a result of another type throws
 * InvalidCastException.
 */
using System;
using App.Storage;
using Exchange;
using Factories;

namespace App.Resources2
{
    public abstract partial class ResourceHolder : IDisposable
    {
        protected FileExchangeBase Handle;
        public ResourceHolder()
        {
            Handle = (FileExchangeBase)CreateExchange(GetFactory(CreateProvider()));
        }

        public FileExchangeBase GetHandle()
        {
            return Handle;
        }

        public void Dispose()
        {
            ReleaseHandle(Handle);
        }

        internal static object CreateProvider()
        {
            return PageStore.Instance();
        }

        internal static object GetFactory(object store)
        {
            return ((PageStore)store).Factory();
        }

        internal static object CreateExchange(object factory)
        {
            return ((AppFactory)factory).CreateExchange();
        }

        internal static void ReleaseHandle(object handle)
        {
            ((FileExchangeBase)handle).Dispose();
        }
    }
}
