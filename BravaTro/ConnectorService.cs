using System;
using System.Threading;
using BravaTro.Events;
using BravaTro.ExternalVariables;

namespace BravaTro
{
    /// <summary>
    /// Runs one expert advisor for one terminal program. The expert's calls to its MqlApi become
    /// commands that the terminal reads and answers; each action runs on a thread of its own and
    /// ends with a ReturnFromExpertAction command.
    /// </summary>
    public class ConnectorService : MarshalByRefObject, IConnectorService
    {
        private readonly CommandQueue _commands = new CommandQueue();
        private readonly CommandResultQueue _results = new CommandResultQueue();
        private IExpertAdvisor _expert;
        private ExpertIntrospector _introspector;

        /// <summary>
        /// The terminal holds the service for as long as the program runs, so the cross-domain
        /// proxy of AppDomainServiceClient must not expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Construct(string className, string assemblyName)
        {
            var descriptor = new ExpertsRepository().FindExpertByTypeName(className, assemblyName);
            if (descriptor == null)
            {
                NQLog.Error(string.Format("Expert '{0}' is not found in assembly '{1}' in '{2}'.",
                    className, assemblyName, ConfigSettings.SharedSettings.ExpertsDirPath));
                return;
            }
            var expert = descriptor.Value.Constructor.Value;
            // An expert that derives from MqlApi is its own Api.
            var api = expert as MqlApi ?? new MqlApi();
            api.CommandExecutor = ExecuteCommand;
            expert.Api = api;
            _introspector = new ExpertIntrospector(expert);
            _expert = expert;
        }

        /// <summary>
        /// Queues the command and waits until the terminal posts its result.
        /// </summary>
        private CommandResult ExecuteCommand(CommandTypeId typeId, object[] parameters)
        {
            var command = new Command(typeId, parameters);
            _commands.Add(command);
            CommandResult result;
            // A wait gives up after a second, so it is repeated.
            while ((result = _results.Get(command.Id, TimeSpan.FromSeconds(1))) == null)
            {
            }
            return result;
        }

        private void RunAction(Func<IExpertAdvisor, object[]> action)
        {
            if (_expert == null)
            {
                _commands.Add(new Command(CommandTypeId.ReturnOnExpertsNotFound, new object[0]));
                return;
            }
            var thread = new Thread(() =>
            {
                object[] returnValue = new object[0];
                try
                {
                    returnValue = action(_expert);
                }
                catch (Exception ex)
                {
                    NQLog.Error(ex);
                }
                _commands.Add(new Command(CommandTypeId.ReturnFromExpertAction, returnValue));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void RunHandler<THandler>(Func<THandler, object[]> handler) where THandler : class
        {
            RunAction(expert => expert is THandler ? handler((THandler)expert) : new object[0]);
        }

        public void OnInit()
        {
            RunAction(expert => new object[] { expert.init() });
        }

        public void OnDeinit()
        {
            RunAction(expert => new object[] { expert.deinit() });
        }

        public void OnStart()
        {
            RunAction(expert => new object[] { expert.start() });
        }

        public void OnChartEvent(int id, long lparam, double dparam, string sparam)
        {
            RunHandler<IChartEventHandler>(handler =>
            {
                handler.OnChartEvent(id, lparam, dparam, sparam);
                return new object[0];
            });
        }

        public void OnTester()
        {
            RunHandler<ITesterEventHandler>(handler => new object[] { handler.OnTester() });
        }

        public void OnTimer()
        {
            RunHandler<ITimerEventHandler>(handler =>
            {
                handler.OnTimer();
                return new object[0];
            });
        }

        public Command ReadCommand()
        {
            return _commands.Take();
        }

        public void PostCommandResult(CommandResult result)
        {
            _results.Post(result);
        }

        public Command PeekNextCommand()
        {
            return _commands.PeekNext();
        }

        public CommandTypeId PeekNextCommandTypeId()
        {
            var command = _commands.PeekNext();
            return command == null ? CommandTypeId.None : command.TypeId;
        }

        public int NextCommandArrayParamLength(int parameterIndex)
        {
            return ArrayLength(_commands.PeekNext().Parameters[parameterIndex]);
        }

        public int NextCommandStringParamLength(int parameterIndex)
        {
            return StringLength(_commands.PeekNext().Parameters[parameterIndex]);
        }

        /// <summary>
        /// Before Construct has found the expert there are no properties: a set does nothing and a
        /// get gives null.
        /// </summary>
        public void SetProperty(string name, object value)
        {
            if (_introspector != null)
            {
                _introspector.SetProperty(name, value);
            }
        }

        public object GetProperty(string name)
        {
            return _introspector == null ? null : _introspector.GetProperty(name);
        }

        public int GetPropertyArrayLength(string name)
        {
            return ArrayLength(GetProperty(name));
        }

        public int GetPropertyStringLength(string name)
        {
            return StringLength(GetProperty(name));
        }

        /// <summary>
        /// A null array or string (MQL's NULL, such as the current symbol) has length 0.
        /// </summary>
        private static int ArrayLength(object value)
        {
            return value == null ? 0 : ((Array)value).Length;
        }

        private static int StringLength(object value)
        {
            return value == null ? 0 : ((string)value).Length;
        }
    }
}
