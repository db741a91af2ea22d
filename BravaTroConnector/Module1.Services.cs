/*
 * Connects native terminal calls, keyed by program id, to managed connector services. A wrapper's
 * memory holds two handles: the client handle at its start and the service handle 4 bytes further
 * on. Both are created at construction and freed at destruction, after the client is disposed.
 * Every post, set and get call looks up the wrapper through CallService, which returns 0, -1 for
 * an id it cannot find, or -10 after an exception. The typed entry points convert terminal
 * payloads to managed values before sending them, and getters write the results back through the
 * caller's pointers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BravaTro;
using BravaTro.ServiceClients;

/// <summary>
/// The program-id layer: wrappers built and destroyed, and the typed functions that the terminal
/// calls with its program id.
/// </summary>
internal partial class Module1
{
    private static int lastProgramId;

    /// <summary>
    /// Fills the wrapper in place and returns the same pointer. Both handles exist before the
    /// client is chosen. The client is stored before its service is fetched, and the service is
    /// stored before Construct receives the class and assembly names.
    /// </summary>
    internal static unsafe ConnectorServiceWrapper* ConstructConnectorServiceWrapper(ConnectorServiceWrapper* wrapper,
        string className, string assemblyName)
    {
        ServiceClientRoot* clientRoot = mql4net_CreateClientHandle((ServiceClientRoot*)wrapper);
        // The offset of 4 must match the one used in DestroyConnectorServiceWrapper, or the wrong
        // handle would be freed.
        ConnectorServiceRoot* serviceRoot = mql4net_CreateGCHandle((ConnectorServiceRoot*)((byte*)wrapper + 4));
        IServiceClient client = CreateServiceClient();
        Log.Debug(string.Format("{0} runs expert '{1}' from '{2}'.", client.GetType().Name, className, assemblyName));
        mql4net_SetClientToHandle(clientRoot, client);
        IConnectorService service = client.GetService();
        mql4net_SetServiceToHandle(serviceRoot, service);
        service.Construct(className, assemblyName);
        return wrapper;
    }

    /// <summary>
    /// AllowDebugging: a BravaTro.DebugHost if one answers on its pipe; else AllowBuildWithoutRestart:
    /// a domain of its own; else the service in this domain.
    /// </summary>
    private static IServiceClient CreateServiceClient()
    {
        ConfigSettings settings = ConfigSettings.SharedSettings;
        if (settings.AllowDebugging)
        {
            var debugHostClient = new DebugHostServiceClient();
            try
            {
                // GetService works here only as a probe: if it throws, the debug host is skipped
                // and the next option is tried.
                debugHostClient.GetService();
                return debugHostClient;
            }
            catch (Exception ex)
            {
                // The failure is logged only at debug level and is not rethrown, so construction
                // continues with another client.
                Log.Debug("BravaTro.DebugHost can't be reached: " + ex.Message);
            }
        }
        if (settings.AllowBuildWithoutRestart)
        {
            return new AppDomainServiceClient();
        }
        return new DirectServiceClient();
    }

    /// <summary>
    /// Disposes the client (an AppDomain is unloaded), frees both handles and the memory.
    /// </summary>
    internal static unsafe void DestroyConnectorServiceWrapper(ConnectorServiceWrapper* wrapper)
    {
        // The client is read back from its handle, so it must be disposed before the handle is
        // destroyed; afterwards the client can no longer be reached.
        mql4net_GetClientFromHandle((ServiceClientRoot*)wrapper).Dispose();
        mql4net_DestroyClientHandle((ServiceClientRoot*)wrapper);
        mql4net_DestroyGCHandle((ConnectorServiceRoot*)((byte*)wrapper + 4));
        // The memory is freed last, and the pointer is dangling from here on.
        delete(wrapper);
    }

    /// <summary>
    /// Destroys every wrapper of the map that the native object holds, and frees its handle.
    /// </summary>
    internal static unsafe void DestroyWrappers(std.NativeObject* map)
    {
        // The native object's Handle field carries a GCHandle to a dictionary whose values are
        // wrapper addresses.
        GCHandle handle = GCHandle.FromIntPtr((IntPtr)map->Handle);
        var wrappers = (Dictionary<int, IntPtr>)handle.Target;
        lock (wrappers)
        {
            // Each wrapper is destroyed while the lock is held, and then the dictionary is emptied
            // so that no freed address stays in it.
            foreach (IntPtr wrapper in wrappers.Values)
            {
                DestroyConnectorServiceWrapper((ConnectorServiceWrapper*)wrapper);
            }
            wrappers.Clear();
        }
        // Handle is set to 0 after the GCHandle is freed. A second call would pass 0 to
        // GCHandle.FromIntPtr, which throws.
        handle.Free();
        map->Handle = 0;
    }

    /// <summary>
    /// Writes at most size - 1 characters and a terminating NUL into the terminal's buffer.
    /// </summary>
    internal static unsafe void PayloadToObjectString(TMqlStringObjectTag* @out, string @in)
    {
        // A size of zero or less leaves no room even for the NUL, so nothing is written.
        if (@out->size <= 0)
        {
            return;
        }
        // For example, a size of 5 and "hello world" give a length of 4, so "hell" is written with
        // a NUL at index 4. A null string writes only the NUL.
        int length = Math.Min((@in == null) ? 0 : @in.Length, @out->size - 1);
        for (int i = 0; i < length; i++)
        {
            @out->buffer[i] = @in[i];
        }
        @out->buffer[length] = '\0';
    }

    /// <summary>
    /// Runs the call on the program's wrapper: 0, -1 for a program id that isn't registered, or
    /// -10 after logging an exception.
    /// </summary>
    private static unsafe int CallService(int programId, Action<IntPtr> call)
    {
        try
        {
            // Find yields null for a program id that is not registered, which becomes -1 without
            // the call running.
            ConnectorServiceWrapper* wrapper = ServicesRepository.Instance().Find(programId);
            if (wrapper == null)
            {
                return -1;
            }
            // The pointer travels as an IntPtr because pointer types cannot be generic type
            // arguments, so each lambda casts it back.
            call((IntPtr)wrapper);
            // 0 means only that neither the lookup nor the call threw; any exception from either
            // becomes -10.
            return 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex);
            return -10;
        }
    }

    /// <summary>
    /// Wraps the value in a CommandResult whose id comes from mql4net_CreateCommandIdType, with
    /// null as the third argument.
    /// </summary>
    private static unsafe int PostResult(int programId, int commandId, object returnValue) =>
        CallService(programId, wrapper => mql4net_PostCommandResult((ConnectorServiceWrapper*)wrapper,
            new CommandResult(mql4net_CreateCommandIdType(commandId), returnValue, null)));

    private static unsafe int SetPropertyValue(int programId, char* name, object value)
    {
        // The name is converted outside CallService's try, so an exception here reaches the caller
        // rather than becoming -10.
        string propertyName = mql4net_PayloadToStringUnmanaged(name);
        return CallService(programId,
            wrapper => mql4net_SetProperty((ConnectorServiceWrapper*)wrapper, propertyName, value));
    }

    /// <summary>
    /// The write callback runs inside CallService's try. A failed unboxing cast, for example an int
    /// property read through GetPropertyLType, throws InvalidCastException and returns -10.
    /// </summary>
    private static unsafe int GetPropertyValue(int programId, char* name, Action<object> write)
    {
        string propertyName = mql4net_PayloadToStringUnmanaged(name);
        return CallService(programId,
            wrapper => write(mql4net_GetProperty((ConnectorServiceWrapper*)wrapper, propertyName)));
    }

    /// <summary>
    /// These overloads box their value unchanged, except the B, T and S forms, which convert the
    /// payload first.
    /// </summary>
    internal static int mql4net_PostCommandResultIType(int programId, int commandId, int returnValue) =>
        PostResult(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultLType(int programId, int commandId, long returnValue) =>
        PostResult(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultULType(int programId, int commandId, ulong returnValue) =>
        PostResult(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultDType(int programId, int commandId, double returnValue) =>
        PostResult(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultFType(int programId, int commandId, float returnValue) =>
        PostResult(programId, commandId, returnValue);

    /// <summary>
    /// The byte payload becomes a bool through mql4net_PayloadToBoolUnmanaged before it is posted.
    /// </summary>
    internal static int mql4net_PostCommandResultBType(int programId, int commandId, byte returnValue) =>
        PostResult(programId, commandId, mql4net_PayloadToBoolUnmanaged(returnValue));

    /// <summary>
    /// Takes an int and posts it exactly as mql4net_PostCommandResultIType does.
    /// </summary>
    internal static int mql4net_PostCommandResultVType(int programId, int commandId, int returnValue) =>
        PostResult(programId, commandId, returnValue);

    /// <summary>
    /// The long payload becomes a DateTime through mql4net_PayloadToDateTimeManaged.
    /// </summary>
    internal static int mql4net_PostCommandResultTType(int programId, int commandId, long returnValue) =>
        PostResult(programId, commandId, mql4net_PayloadToDateTimeManaged(returnValue));

    /// <summary>
    /// The char pointer is read into a managed string before it is posted.
    /// </summary>
    internal static unsafe int mql4net_PostCommandResultSType(int programId, int commandId, char* returnValue) =>
        PostResult(programId, commandId, mql4net_PayloadToStringManaged(returnValue));

    /// <summary>
    /// Each integer form boxes its own type, so the service receives, for example, an sbyte rather
    /// than an int.
    /// </summary>
    internal static unsafe int mql4net_SetPropertyOType(int programId, char* name, sbyte value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyWType(int programId, char* name, short value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyIType(int programId, char* name, int value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyLType(int programId, char* name, long value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUOType(int programId, char* name, byte value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUWType(int programId, char* name, ushort value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUIType(int programId, char* name, uint value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyULType(int programId, char* name, ulong value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyFType(int programId, char* name, float value) =>
        SetPropertyValue(programId, name, value);

    internal static unsafe int mql4net_SetPropertyDType(int programId, char* name, double value) =>
        SetPropertyValue(programId, name, value);

    /// <summary>
    /// The B form converts its byte to a bool, so the service never sees the raw byte.
    /// </summary>
    internal static unsafe int mql4net_SetPropertyBType(int programId, char* name, byte value) =>
        SetPropertyValue(programId, name, mql4net_PayloadToBoolUnmanaged(value));

    internal static unsafe int mql4net_SetPropertyTType(int programId, char* name, long value) =>
        SetPropertyValue(programId, name, mql4net_PayloadToDateTimeManaged(value));

    internal static unsafe int mql4net_SetPropertySType(int programId, char* name, char* value) =>
        SetPropertyValue(programId, name, mql4net_PayloadToStringManaged(value));

    /// <summary>
    /// The uint payload becomes a managed color through mql4net_PayloadToColorManaged.
    /// </summary>
    internal static unsafe int mql4net_SetPropertyCType(int programId, char* name, uint value) =>
        SetPropertyValue(programId, name, mql4net_PayloadToColorManaged(value));

    /// <summary>
    /// The bool property goes through PayloadToObjectBool rather than a cast.
    /// </summary>
    internal static unsafe int mql4net_GetPropertyBType(int programId, char* name, byte* value) =>
        GetPropertyValue(programId, name, v => PayloadToObjectBool(value, v));

    /// <summary>
    /// The direct casts below unbox, so the stored property must have exactly the target type or
    /// the call returns -10.
    /// </summary>
    internal static unsafe int mql4net_GetPropertyOType(int programId, char* name, sbyte* value) =>
        GetPropertyValue(programId, name, v => *value = (sbyte)v);

    internal static unsafe int mql4net_GetPropertyWType(int programId, char* name, short* value) =>
        GetPropertyValue(programId, name, v => *value = (short)v);

    /// <summary>
    /// The I, D, T, C and S getters go through PayloadToObject helpers instead of unboxing
    /// directly.
    /// </summary>
    internal static unsafe int mql4net_GetPropertyIType(int programId, char* name, int* value) =>
        GetPropertyValue(programId, name, v => PayloadToObjectInteger(value, v));

    internal static unsafe int mql4net_GetPropertyLType(int programId, char* name, long* value) =>
        GetPropertyValue(programId, name, v => *value = (long)v);

    internal static unsafe int mql4net_GetPropertyUOType(int programId, char* name, byte* value) =>
        GetPropertyValue(programId, name, v => *value = (byte)v);

    internal static unsafe int mql4net_GetPropertyUWType(int programId, char* name, ushort* value) =>
        GetPropertyValue(programId, name, v => *value = (ushort)v);

    internal static unsafe int mql4net_GetPropertyUIType(int programId, char* name, uint* value) =>
        GetPropertyValue(programId, name, v => *value = (uint)v);

    internal static unsafe int mql4net_GetPropertyULType(int programId, char* name, ulong* value) =>
        GetPropertyValue(programId, name, v => *value = (ulong)v);

    internal static unsafe int mql4net_GetPropertyFType(int programId, char* name, float* value) =>
        GetPropertyValue(programId, name, v => *value = (float)v);

    internal static unsafe int mql4net_GetPropertyDType(int programId, char* name, double* value) =>
        GetPropertyValue(programId, name, v => PayloadToObjectDouble(value, v));

    /// <summary>
    /// The managed value is converted back to the terminal's long datetime form by
    /// PayloadToObjectDateTime.
    /// </summary>
    internal static unsafe int mql4net_GetPropertyTType(int programId, char* name, long* value) =>
        GetPropertyValue(programId, name, v => PayloadToObjectDateTime(value, v));

    internal static unsafe int mql4net_GetPropertyCType(int programId, char* name, uint* value) =>
        GetPropertyValue(programId, name, v => PayloadToObjectColor(value, v));

    /// <summary>
    /// The string is copied into the caller's buffer by PayloadToObjectString and cut to size - 1
    /// characters if longer.
    /// </summary>
    internal static unsafe int mql4net_GetPropertySType(int programId, char* name, TMqlStringObjectTag* value) =>
        GetPropertyValue(programId, name, v => PayloadToObjectString(value, v));
}
