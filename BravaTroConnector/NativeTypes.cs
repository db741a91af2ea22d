using System.Runtime.InteropServices;

/// <summary>
/// What a program id stands for: the service client's GCHandle slot at offset 0 and the service's
/// at offset 4 (see mql4net_Init and the forwarders in Module1).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ConnectorServiceWrapper
{
    public ServiceClientRoot Client;
    public ConnectorServiceRoot Service;
}

/// <summary>
/// A 4-byte slot holding the value of a GCHandle to the IServiceClient.
/// </summary>
internal struct ServiceClientRoot
{
    public int Handle;
}

/// <summary>
/// A 4-byte slot holding the value of a GCHandle to the IConnectorService.
/// </summary>
internal struct ConnectorServiceRoot
{
    public int Handle;
}

/// <summary>
/// The terminal's string: the buffer's size in characters, the UTF-16 buffer and a reserved int.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct TMqlStringObjectTag
{
    public int size;
    public char* buffer;
    public int reserved;
}

/// <summary>
/// Named only as pointer types by native declarations that nothing calls.
/// </summary>
internal struct _EXCEPTION_POINTERS
{
}

internal struct _s__ThrowInfo
{
}

namespace std
{
    internal struct exception
    {
    }

    /// <summary>
    /// A native block holding a managed object through a GCHandle slot.
    /// </summary>
    internal struct NativeObject
    {
        public int Handle;
    }

    /// <summary>
    /// ServicesRepository's native block: a NativeObject holding the map of program id to the
    /// address of its ConnectorServiceWrapper.
    /// </summary>
    internal struct NativeServices
    {
        public NativeObject Map;
    }
}
