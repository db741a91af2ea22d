/*
 * Keeps one lazily created registry that maps program ids to native ConnectorServiceWrapper
 * pointers. The dictionary is managed but is reached only through a GCHandle stored in a natively
 * allocated NativeServices block, so Wrappers resolves it on each call. Every access locks the
 * dictionary itself. Dispose frees the native block through DeleteServices.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal class ServicesRepository : IDisposable
{
    private unsafe std.NativeServices* m_services;
    private static readonly Lazy<ServicesRepository> m_instance = new Lazy<ServicesRepository>(CreateServicesRepository);

    public static ServicesRepository Instance()
    {
        return m_instance.Value;
    }

    /// <summary>
    /// The map of program id to wrapper address lives behind a GCHandle in native memory.
    /// </summary>
    private unsafe ServicesRepository()
    {
        m_services = (std.NativeServices*)Module1.@new((uint)sizeof(std.NativeServices));
        // The GCHandle keeps the dictionary alive while only native memory refers to it; the
        // handle is stored as an int in the map's Handle field and turned back into the dictionary
        // by Wrappers.
        m_services->Map.Handle = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new Dictionary<int, IntPtr>()));
    }

    private unsafe Dictionary<int, IntPtr> Wrappers()
    {
        return (Dictionary<int, IntPtr>)GCHandle.FromIntPtr((IntPtr)m_services->Map.Handle).Target;
    }

    public bool Contains(int programId)
    {
        var wrappers = Wrappers();
        lock (wrappers)
        {
            return wrappers.ContainsKey(programId);
        }
    }

    public unsafe void Add(int programId, ConnectorServiceWrapper* wrapper)
    {
        var wrappers = Wrappers();
        lock (wrappers)
        {
            // Dictionary.Add throws ArgumentException for an id that is already registered, so a
            // second Add for the same program fails instead of replacing the wrapper.
            wrappers.Add(programId, (IntPtr)wrapper);
        }
    }

    /// <summary>
    /// The program's wrapper, or null for a program id that isn't registered.
    /// </summary>
    public unsafe ConnectorServiceWrapper* Find(int programId)
    {
        var wrappers = Wrappers();
        lock (wrappers)
        {
            IntPtr wrapper;
            return wrappers.TryGetValue(programId, out wrapper) ? (ConnectorServiceWrapper*)wrapper : null;
        }
    }

    /// <summary>
    /// Unregisters the program and destroys its wrapper; an unknown program id is left as it is.
    /// </summary>
    public unsafe void Remove(int programId)
    {
        var wrappers = Wrappers();
        IntPtr wrapper;
        lock (wrappers)
        {
            if (!wrappers.TryGetValue(programId, out wrapper))
            {
                return;
            }
            wrappers.Remove(programId);
        }
        // The wrapper is destroyed after the lock is released, so other lookups don't wait on
        // native teardown; its entry is already removed, so later Finds no longer return this
        // pointer.
        Module1.DestroyConnectorServiceWrapper((ConnectorServiceWrapper*)wrapper);
    }

    private unsafe void DeleteServices()
    {
        var p = m_services;
        if (p != null)
        {
            // The wrappers are destroyed before the block that holds the map is freed; clearing
            // m_services afterwards makes a second call do nothing.
            Module1.DestroyWrappers((std.NativeObject*)p);
            Module1.delete(p);
        }

        m_services = null;
    }

    private static ServicesRepository CreateServicesRepository()
    {
        return new ServicesRepository();
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only an explicit Dispose frees the native memory; Dispose(false) does nothing, and the
        // class declares no finalizer.
        if (disposing)
        {
            DeleteServices();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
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
