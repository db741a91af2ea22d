/*
 * Connects native callers to managed connector services and converts values between the native
 * encodings and boxed .NET values. mql4net_Init builds an 8-byte ConnectorServiceWrapper for each
 * program id and registers it in ServicesRepository. mql4net_Deinit removes that registration. The
 * wrapper keeps a GCHandle value at byte offset 4, and every event or command forwarder reads it
 * back through mql4net_GetServiceFromHandle to reach the IConnectorService. Handles follow a fixed
 * order: Create puts a null-target handle in the slot, Set attaches the object, Get reads it and
 * Destroy frees it and zeroes the slot. The payload helpers map Unix seconds, Win32 colours,
 * one-byte bools and UTF-16 strings to managed values and back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using BravaTro;
using BravaTroConnector;
using BravaTro.ServiceClients;

internal partial class Module1
{
    /// <summary>
    /// EncodePointer and DecodePointer are inverses, so a pointer passed through EncodePointer must
    /// go through DecodePointer before it is used.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);

    [DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* Ptr);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    /// <summary>
    /// Suspends the calling thread for the given number of milliseconds.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("KERNEL32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    internal static extern void Sleep(uint p0);

    [DllImport("MSVCR100.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("MSVCR100.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [DllImport("MSVCR100.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern void terminate();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscpy_s(char* p0, uint p1, char* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void FreeMemory(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5
        , sbyte* p6, int* p7);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* AllocateMemory(uint p0);

    /// <summary>
    /// The C++ operator new and delete, on the process heap.
    /// </summary>
    internal static unsafe void* @new(uint size) => (void*)Marshal.AllocHGlobal((int)size);

    internal static unsafe void delete(void* memory) => Marshal.FreeHGlobal((IntPtr)memory);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowLengthError(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowOutOfRange(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _amsg_exit(int p0);

    /// <summary>
    /// Every forwarder below finds the service the same way: the GCHandle slot sits 4 bytes into
    /// the wrapper, which matches the 8-byte block that mql4net_Init allocates.
    /// </summary>
    internal static unsafe Command mql4net_ReadCommand(ConnectorServiceWrapper* wrapper) => mql4net_GetServiceFromHandle(
        (ConnectorServiceRoot*)((byte*)wrapper + 4)).ReadCommand();

    /// <summary>
    /// Writes a DateTime as whole seconds since 1970-01-01. For example, 1970-01-02 00:00:30 gives
    /// 86430, and fractions are cut toward zero by the long cast. Dates before 1970 give negative
    /// values.
    /// </summary>
    internal static unsafe void PayloadToObjectDateTime(long* @out, object @in)
    {
        DateTime dateTime = (DateTime)@in;
        // DateTime.MinValue becomes 0, the value the decoders read back as MinValue. A date of
        // exactly 1970-01-01 00:00:00 also yields 0 and so decodes to MinValue.
        if (dateTime.Equals(DateTime.MinValue))
        {
            *@out = 0L;
        }
        else
        {
            // The epoch takes the input's Kind, so no time-zone conversion happens and only the
            // wall-clock difference counts.
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
            TimeSpan timeSpan = dateTime.Subtract(startDate);
            *@out = (long)timeSpan.TotalSeconds;
        }
    }

    internal static unsafe void PayloadToObjectString(TMqlStringObjectTag* @out, object @in) =>
        PayloadToObjectString(@out, (string)@in);

    /// <summary>
    /// Writes a colour as a Win32 COLORREF (0x00BBGGRR). For example, a colour with red 255 and
    /// green and blue 0 gives 255.
    /// </summary>
    internal static unsafe void PayloadToObjectColor(uint* @out, object @in)
    {
        Color color = (Color)@in;
        // Color equality also compares how a colour was created, so only Color.Empty takes this
        // branch. Its -1 has all bits set and is read back as uint.MaxValue by
        // mql4net_PayloadToColorManaged.
        if (color == Color.Empty)
        {
            *(int*)@out = -1;
        }
        else
        {
            *(int*)@out = ColorTranslator.ToWin32(color);
        }
    }

    internal static unsafe void PayloadToObjectArrayDouble(double* @out, object inObj)
    {
        if (inObj != null)
        {
            double[] array = (double[])inObj;
            IntPtr destination = new IntPtr(@out);
            Marshal.Copy(array, 0, destination, array.Length);
        }
    }

    internal static unsafe void PayloadToObjectArrayInt(int* @out, object inObj)
    {
        if (inObj != null)
        {
            int[] array = (int[])inObj;
            IntPtr destination = new IntPtr(@out);
            Marshal.Copy(array, 0, destination, array.Length);
        }
    }

    /// <summary>
    /// Stores true as 1 and false as 0 in a single byte. The unbox throws InvalidCastException if
    /// the object is not a boxed bool.
    /// </summary>
    internal static unsafe void PayloadToObjectBool(byte* @out, object @in)
    {
        int num;
        if (!(bool)@in)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        *@out = (byte)num;
    }

    /// <summary>
    /// Unboxing requires a boxed int exactly. A boxed long or short throws InvalidCastException
    /// rather than converting.
    /// </summary>
    internal static unsafe void PayloadToObjectInteger(int* @out, object @in)
    {
        *@out = (int)@in;
    }

    /// <summary>
    /// Only a boxed double is accepted. A boxed int or float throws InvalidCastException.
    /// </summary>
    internal static unsafe void PayloadToObjectDouble(double* @out, object @in)
    {
        *@out = (double)@in;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its value as a 32-bit int in the first
    /// 4 bytes of root. Returning root lets the caller chain mql4net_SetClientToHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ServiceClientRoot* mql4net_CreateClientHandle(ServiceClientRoot* root)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)root = (int)intPtr;
        return root;
    }

    /// <summary>
    /// Frees the handle stored in root and writes 0 to the slot. After this, the Get and Set calls
    /// must not be used on root until a new handle is created.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void mql4net_DestroyClientHandle(ServiceClientRoot* root)
    {
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gcHandle = (GCHandle)intPtr;
        gcHandle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Replaces the target of the existing handle, so the handle value in root stays the same and
    /// anything holding root sees the new client.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ServiceClientRoot* mql4net_SetClientToHandle(ServiceClientRoot* root, IServiceClient client)
    {
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gcHandle = (GCHandle)intPtr;
        gcHandle.Target = client;
        return root;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored int and casts its target. A handle that was created
    /// but never set returns null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IServiceClient mql4net_GetClientFromHandle(ServiceClientRoot* root) => (IServiceClient)GCHandle.FromIntPtr(
        (IntPtr)(*(int*)root)).Target;

    /// <summary>
    /// Shared by every wrapper forwarder. It fails with an invalid cast if the handle's target is
    /// not an IConnectorService.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IConnectorService mql4net_GetServiceFromHandle(ConnectorServiceRoot* root) => (IConnectorService)GCHandle.FromIntPtr(
        (IntPtr)(*(int*)root)).Target;

    /// <summary>
    /// Service-side twin of mql4net_CreateClientHandle, using the same slot layout: the handle
    /// value sits in the first 4 bytes of root.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ConnectorServiceRoot* mql4net_CreateGCHandle(ConnectorServiceRoot* root)
    {
        IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
        *(int*)root = (int)intPtr;
        return root;
    }

    /// <summary>
    /// Frees the service handle and zeroes the slot. This must follow mql4net_CreateGCHandle,
    /// because freeing a handle twice is not allowed.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void mql4net_DestroyGCHandle(ConnectorServiceRoot* root)
    {
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gcHandle = (GCHandle)intPtr;
        gcHandle.Free();
        *(int*)root = 0;
    }

    /// <summary>
    /// Points the existing handle at the service. The service stays reachable from native code
    /// through root until mql4net_DestroyGCHandle runs.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ConnectorServiceRoot* mql4net_SetServiceToHandle(ConnectorServiceRoot* root, IConnectorService service)
    {
        IntPtr intPtr = new IntPtr(*(int*)root);
        GCHandle gcHandle = (GCHandle)intPtr;
        gcHandle.Target = service;
        return root;
    }

    /// <summary>
    /// Each forwarder from here on passes its arguments to the service unchanged and returns the
    /// service's result as is.
    /// </summary>
    internal static unsafe void mql4net_PostCommandResult(ConnectorServiceWrapper* wrapper, CommandResult result) => mql4net_GetServiceFromHandle(
        (ConnectorServiceRoot*)((byte*)wrapper + 4)).PostCommandResult(result);

    internal static unsafe void mql4net_OnInit(ConnectorServiceWrapper* wrapper) => mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).OnInit();

    internal static unsafe void mql4net_OnStart(ConnectorServiceWrapper* wrapper) => mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).OnStart();

    internal static unsafe void mql4net_OnDeinit(ConnectorServiceWrapper* wrapper) => mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4))
        .OnDeinit();

    internal static unsafe void mql4net_OnChartEvent(ConnectorServiceWrapper* wrapper, int id, long lparam, double dparam
        , string sparam) => mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).OnChartEvent(id, lparam, dparam, sparam);

    internal static unsafe void mql4net_OnTester(ConnectorServiceWrapper* wrapper) => mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).OnTester();

    internal static unsafe void mql4net_OnTimer(ConnectorServiceWrapper* wrapper) => mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).OnTimer();

    /// <summary>
    /// Convert.ToInt32 turns whatever the service reports as the next command type into a plain int
    /// for the native caller. It throws OverflowException if the value does not fit.
    /// </summary>
    internal static unsafe int mql4net_PeekNextCommandTypeId(ConnectorServiceWrapper* wrapper) => Convert.ToInt32(
        mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).PeekNextCommandTypeId());

    /// <summary>
    /// Reports a length that native code can use to size the buffer passed to
    /// PayloadToObjectArrayDouble or PayloadToObjectArrayInt before a copy.
    /// </summary>
    internal static unsafe int mql4net_NextCommandArrayParamLength(ConnectorServiceWrapper* wrapper, int parameterIndex) =>
        mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).NextCommandArrayParamLength(parameterIndex);

    internal static unsafe int mql4net_NextCommandStringParamLength(ConnectorServiceWrapper* wrapper, int parameterIndex) =>
        mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).NextCommandStringParamLength(parameterIndex);

    internal static unsafe void mql4net_SetProperty(ConnectorServiceWrapper* wrapper, string name, object value)
    {
        mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).SetProperty(name, value);
    }

    /// <summary>
    /// Returns the boxed value. The PayloadToObject helpers unbox it strictly, so its runtime type
    /// must match the helper chosen.
    /// </summary>
    internal static unsafe object mql4net_GetProperty(ConnectorServiceWrapper* wrapper, string name) => mql4net_GetServiceFromHandle(
        (ConnectorServiceRoot*)((byte*)wrapper + 4)).GetProperty(name);

    internal static unsafe int mql4net_GetPropertyArrayLength(ConnectorServiceWrapper* wrapper, string name) =>
        mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).GetPropertyArrayLength(name);

    internal static unsafe int mql4net_GetPropertyStringLength(ConnectorServiceWrapper* wrapper, string name) =>
        mql4net_GetServiceFromHandle((ConnectorServiceRoot*)((byte*)wrapper + 4)).GetPropertyStringLength(name);

    /// <summary>
    /// Wraps a raw command id in a Command.IdType.
    /// </summary>
    internal static Command.IdType mql4net_CreateCommandIdType(int commandId)
    {
        return new Command.IdType(commandId);
    }

    /// <summary>
    /// Inverse of PayloadToObjectDateTime. 0 gives DateTime.MinValue, and 86430 gives 1970-01-02
    /// 00:00:30 with Kind Unspecified. AddSeconds throws if the result falls outside the DateTime
    /// range.
    /// </summary>
    internal static DateTime mql4net_PayloadToDateTimeUnmanaged(long @in)
    {
        if (@in == 0L)
        {
            return DateTime.MinValue;
        }
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
        return dateTime.AddSeconds(@in);
    }

    /// <summary>
    /// Reads UTF-16 characters up to the first null terminator. A null pointer yields a null
    /// string, not an empty one.
    /// </summary>
    internal static unsafe string mql4net_PayloadToStringUnmanaged(char* @in)
    {
        if (@in == null)
        {
            return null;
        }
        IntPtr intPtr = new IntPtr(@in);
        return Marshal.PtrToStringUni(intPtr);
    }

    /// <summary>
    /// Same decoding as mql4net_PayloadToDateTimeUnmanaged, but the result is boxed as object for
    /// the property and command paths.
    /// </summary>
    internal static object mql4net_PayloadToDateTimeManaged(long @in)
    {
        object result;
        if (@in == 0L)
        {
            result = DateTime.MinValue;
        }
        else
        {
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            result = dateTime.AddSeconds(@in);
        }
        return result;
    }

    /// <summary>
    /// uint.MaxValue stands for Color.Empty, matching the -1 written by PayloadToObjectColor. Any
    /// other value is read as 0x00BBGGRR, so 255 gives red 255 with green and blue 0.
    /// </summary>
    internal static object mql4net_PayloadToColorManaged(uint @in)
    {
        Color color;
        if (@in == uint.MaxValue)
        {
            color = Color.Empty;
        }
        else
        {
            color = ColorTranslator.FromWin32((int)@in);
        }
        return color;
    }

    /// <summary>
    /// Same byte encoding as PayloadToObjectBool: 1 for true and 0 for false.
    /// </summary>
    internal static unsafe void mql4net_PayloadToBoolManaged(byte* @out, object @in)
    {
        int num;
        if (!(bool)@in)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        *@out = (byte)num;
    }

    /// <summary>
    /// Any nonzero byte counts as true, so 2 or 255 decode as true. Only 0 gives false.
    /// </summary>
    internal static object mql4net_PayloadToBoolUnmanaged(byte @in)
    {
        int num;
        if (@in == 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        return num != 0;
    }

    /// <summary>
    /// Returns -1 if programId is already registered, 0 after it registers a new wrapper, and -10
    /// after logging any exception.
    /// </summary>
    internal static unsafe int mql4net_Init(int programId, char* className, char* assemblyName)
    {
        try
        {
            DepsLocator.Instance();
            // The duplicate check runs before any allocation, so a repeated id allocates nothing
            // and leaves the existing registration as it is.
            if (ServicesRepository.Instance().Contains(programId))
            {
                return -1;
            }
            string typeName = mql4net_PayloadToStringUnmanaged(className);
            string libraryName = mql4net_PayloadToStringUnmanaged(assemblyName);
            // Eight bytes hold the wrapper: the first 4 bytes come first, and the GCHandle slot
            // that the forwarders read sits at offset 4.
            ConnectorServiceWrapper* memory = (ConnectorServiceWrapper*)@new(8u);
            bool constructed = false;
            ConnectorServiceWrapper* connectorServiceWrapper;
            // The constructed flag is set only after ConstructConnectorServiceWrapper returns. If
            // the constructor throws, the finally block frees the raw block and the exception
            // reaches the outer catch, which returns -10.
            try
            {
                if (memory != null)
                {
                    connectorServiceWrapper = ConstructConnectorServiceWrapper(memory, typeName, libraryName);
                }
                else
                {
                    connectorServiceWrapper = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory);
                }
            }
            // Registration happens only after construction has succeeded, so the repository never
            // holds a partly built wrapper.
            ServicesRepository.Instance().Add(programId, connectorServiceWrapper);
            return 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex);
            return -10;
        }
    }

    /// <summary>
    /// Returns 0 after removing the registration for programId, or -10 after logging an exception
    /// from Remove.
    /// </summary>
    internal static int mql4net_Deinit(int programId)
    {
        int result;
        try
        {
            ServicesRepository.Instance().Remove(programId);
            result = 0;
        }
        catch (Exception ex)
        {
            Log.Error(ex);
            result = -10;
        }
        return result;
    }

    /// <summary>
    /// Each of these forwards its value unchanged to the ...Type method with the same suffix. Only
    /// the V form has no value and passes 0 in its place.
    /// </summary>
    internal static int mql4net_PostCommandResultI(int programId, int commandId, int returnValue) => mql4net_PostCommandResultIType(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultL(int programId, int commandId, long returnValue) => mql4net_PostCommandResultLType(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultUL(int programId, int commandId, ulong returnValue) => mql4net_PostCommandResultULType(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultD(int programId, int commandId, double returnValue) => mql4net_PostCommandResultDType(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultF(int programId, int commandId, float returnValue) => mql4net_PostCommandResultFType(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultB(int programId, int commandId, byte returnValue) => mql4net_PostCommandResultBType(programId, commandId, returnValue);

    internal static int mql4net_PostCommandResultV(int programId, int commandId) => mql4net_PostCommandResultVType(programId, commandId, 0);

    internal static int mql4net_PostCommandResultT(int programId, int commandId, long returnValue) => mql4net_PostCommandResultTType(programId, commandId, returnValue);

    internal static unsafe int mql4net_PostCommandResultS(int programId, int commandId, char* returnValue) => mql4net_PostCommandResultSType(programId, commandId, returnValue);

    internal static unsafe void mql4net_StringTest(TMqlStringObjectTag* @string)
    {
    }

    /// <summary>
    /// The property setters below follow one pattern: the name arrives as a UTF-16 pointer and the
    /// value as a native type, and both are handed to the ...Type method with the same suffix. The
    /// B and UO setters both take a byte, the T and L setters a long, and the C and UI setters a
    /// uint.
    /// </summary>
    internal static unsafe int mql4net_SetPropertyO(int programId, char* name, sbyte value) => mql4net_SetPropertyOType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyW(int programId, char* name, short value) => mql4net_SetPropertyWType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyI(int programId, char* name, int value) => mql4net_SetPropertyIType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyL(int programId, char* name, long value) => mql4net_SetPropertyLType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUO(int programId, char* name, byte value) => mql4net_SetPropertyUOType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUW(int programId, char* name, ushort value) => mql4net_SetPropertyUWType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUI(int programId, char* name, uint value) => mql4net_SetPropertyUIType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyUL(int programId, char* name, ulong value) => mql4net_SetPropertyULType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyF(int programId, char* name, float value) => mql4net_SetPropertyFType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyD(int programId, char* name, double value) => mql4net_SetPropertyDType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyB(int programId, char* name, byte value) => mql4net_SetPropertyBType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyT(int programId, char* name, long value) => mql4net_SetPropertyTType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyS(int programId, char* name, char* value) => mql4net_SetPropertySType(programId, name, value);

    internal static unsafe int mql4net_SetPropertyC(int programId, char* name, uint value) => mql4net_SetPropertyCType(programId, name, value);

    /// <summary>
    /// The getters write their result through the value pointer, so the caller must supply storage
    /// of the type shown. The int they return comes from the matching ...Type method.
    /// </summary>
    internal static unsafe int mql4net_GetPropertyB(int programId, char* name, byte* value) => mql4net_GetPropertyBType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyO(int programId, char* name, sbyte* value) => mql4net_GetPropertyOType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyW(int programId, char* name, short* value) => mql4net_GetPropertyWType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyI(int programId, char* name, int* value) => mql4net_GetPropertyIType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyL(int programId, char* name, long* value) => mql4net_GetPropertyLType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyUO(int programId, char* name, byte* value) => mql4net_GetPropertyUOType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyUW(int programId, char* name, ushort* value) => mql4net_GetPropertyUWType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyUI(int programId, char* name, uint* value) => mql4net_GetPropertyUIType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyUL(int programId, char* name, ulong* value) => mql4net_GetPropertyULType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyF(int programId, char* name, float* value) => mql4net_GetPropertyFType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyD(int programId, char* name, double* value) => mql4net_GetPropertyDType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyT(int programId, char* name, long* value) => mql4net_GetPropertyTType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyC(int programId, char* name, uint* value) => mql4net_GetPropertyCType(programId, name, value);

    internal static unsafe int mql4net_GetPropertyS(int programId, char* name, TMqlStringObjectTag* value) => mql4net_GetPropertySType(programId, name, value);

    /// <summary>
    /// Each call returns a value one above the previous call's result, taken from the shared static
    /// lastProgramId.
    /// </summary>
    internal static int mql4net_GenerateProgramId()
    {
        lastProgramId = lastProgramId + 1;
        return lastProgramId;
    }

    /// <summary>
    /// Asks Log for the logs directory and writes it into the caller's native string object through
    /// the string overload of PayloadToObjectString.
    /// </summary>
    internal static unsafe void mql4net_GetLogsDirPath(TMqlStringObjectTag* outPath)
    {
        string logsDirPath = Log.GetLogsDirPath();
        PayloadToObjectString(outPath, logsDirPath);
    }

    /// <summary>
    /// Same decoding as mql4net_PayloadToStringUnmanaged, but returned as object. A null pointer
    /// still gives null.
    /// </summary>
    internal static unsafe object mql4net_PayloadToStringManaged(char* @in)
    {
        string result;
        if (@in == null)
        {
            result = null;
        }
        else
        {
            IntPtr intPtr = new IntPtr(@in);
            result = Marshal.PtrToStringUni(intPtr);
        }
        return result;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the value is not a string. A null value passes
    /// through as a null string.
    /// </summary>
    internal static unsafe void mql4net_PayloadToTString(TMqlStringObjectTag* @out, object @in)
    {
        PayloadToObjectString(@out, (string)@in);
    }
}
