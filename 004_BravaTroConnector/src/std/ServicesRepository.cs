using System;

internal class ServicesRepository : IDisposable
{
    private unsafe std.NativeServices* m_services;
    /// <summary>
    /// A single shared repository, created on the first Instance() call.
    /// </summary>
    private static readonly Lazy<ServicesRepository> m_instance = new Lazy<ServicesRepository>(CreateServicesRepository);

    public static ServicesRepository Instance()
    {
        return m_instance.Value;
    }

    private unsafe void DeleteServices()
    {
        var p = m_services;
        // The null check and the reset below make repeated Dispose calls harmless.
        if (p != null)
        {
            Module1.gx((std.NativeObject*)p);
            Module1.delete((void*)p);
        }

        m_services = null;
    }

    private static ServicesRepository CreateServicesRepository()
    {
        return new ServicesRepository();
    }

    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Native memory is released only through Dispose(true).
        if (disposing)
        {
            DeleteServices();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}

namespace std
{
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeValue
    {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Assign(NativeValue* target, NativeValue* other)
        {
        }
    }
}
