/*
 * Carries the result of a Command, linked to it by the command's Id, and stores results until the
 * thread that issued the command collects them. Post adds a result under its id and wakes every
 * waiting thread. Get blocks until the result for one id arrives or the timeout runs out, then
 * removes and returns it, or returns null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BravaTro
{
    [Serializable]
    [KnownType(typeof(double[]))]
    [KnownType(typeof(DateTime[]))]
    [KnownType(typeof(System.Drawing.Color))]
    public class CommandResult
    {
        public Command.IdType CommandId { get; private set; }
        public object ReturnValue { get; private set; }
        public object[] OutParameters { get; private set; }

        public CommandResult(Command.IdType commandId, object returnValue, object[] outParameters)
        {
            CommandId = commandId;
            ReturnValue = returnValue;
            OutParameters = outParameters;
        }
    }

    public class CommandResultQueue
    {
        private readonly IDictionary<Command.IdType, CommandResult> _queue = new Dictionary<Command.IdType, CommandResult>();

        public void Post(CommandResult result)
        {
            lock(_queue){
                // Dictionary.Add throws if a result with the same id is still waiting to be
                // collected.
                _queue.Add(result.CommandId, result);
                // PulseAll because several threads may be waiting, each for a different id. One
                // Pulse could wake the wrong one.
                System.Threading.Monitor.PulseAll(_queue);
            }
        }

        public CommandResult Get(Command.IdType commandId, TimeSpan timeout)
        {
            lock (_queue){
                // The deadline is fixed once, so wake-ups for other ids do not stretch the total
                // wait beyond the timeout.
                DateTime deadline = DateTime.UtcNow + timeout;
                // A pulse for another command ends a wait, so it is repeated until this ID's
                // result is in or the time is up.
                while (!_queue.ContainsKey(commandId)) {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    // Monitor.Wait returns false when the remaining time runs out without a pulse.
                    if (left <= TimeSpan.Zero || !System.Threading.Monitor.Wait(_queue, left)) {
                        break;
                    }
                }
                CommandResult result = null;
                if (_queue.TryGetValue(commandId, out result)) {
                    // Removing the entry means each result is handed out once; a second Get for
                    // the same id gets null.
                    _queue.Remove(commandId);
                }
                return result;
            }
        }

        public void Clear()
        {
            lock (_queue){
                _queue.Clear();
            }
        }
    }
}
