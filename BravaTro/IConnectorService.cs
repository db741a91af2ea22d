/*
 * Declares a session-bound WCF contract through which a client drives a hosted object. Construct
 * names its class and assembly, the On operations relay lifecycle, chart, tester and timer events,
 * commands are read or peeked and answered with posted results, and named properties are set and
 * read, with length queries for array and string values.
 */
using System;
using System.ServiceModel;

namespace BravaTro
{
    /// <summary>
    /// The known types let DateTime arrays, double arrays and Color values pass through the
    /// object-typed property operations.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required),
     ServiceKnownType(typeof(DateTime[])),
     ServiceKnownType(typeof(Double[])),
     ServiceKnownType(typeof(System.Drawing.Color))]
    public interface IConnectorService
    {
        [OperationContract]
        void Construct(string className, string assemblyName);
        [OperationContract]
        void OnInit();
        [OperationContract]
        void OnDeinit();
        [OperationContract]
        void OnStart();
        [OperationContract]
        void OnChartEvent(int id, long lparam, double dparam, string sparam);
        [OperationContract]
        void OnTester();
        [OperationContract]
        void OnTimer();

        [OperationContract]
        Command ReadCommand();
        [OperationContract]
        void PostCommandResult(CommandResult result);

        [OperationContract]
        Command PeekNextCommand();
        [OperationContract]
        CommandTypeId PeekNextCommandTypeId();
        [OperationContract]
        int NextCommandArrayParamLength(int parameterIndex);
        [OperationContract]
        int NextCommandStringParamLength(int parameterIndex);

        [OperationContract]
        void SetProperty(string name, object value);
        [OperationContract]
        object GetProperty(string name);

        [OperationContract]
        int GetPropertyArrayLength(string name);
        [OperationContract]
        int GetPropertyStringLength(string name);

    }
}
