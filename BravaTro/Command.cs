/*
 * Defines the command messages sent to MQL and a blocking queue for them. A Command carries a type
 * id, its parameters and an Id. The Id is -1 until CommandQueue.Add stamps it with the next
 * positive number and enqueues it. PeekNext and Take block for up to one second when the queue is
 * empty and return null if nothing arrived. Every queue operation locks the queue itself, which
 * also serves as the Monitor for waiting and pulsing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;

namespace BravaTro {
    /// <summary>
    /// A command to execute by MQL.
    /// </summary>
    [Serializable]
    [KnownType(typeof (double[]))]
    [KnownType(typeof (DateTime[]))]
    [KnownType(typeof (System.Drawing.Color))]
    public class Command {
        /// <summary>
        /// Command ID. Unique on client (per application instance).
        /// </summary>
        public IdType Id {
            // Settable so that CommandQueue.Add can assign the Id when the command is queued.
            get; set;
        }

        /// <summary>
        /// Command type identifier.
        /// </summary>
        public CommandTypeId TypeId { get; private set; }
        
        /// <summary>
        /// Command parameters (arguments passed along with this Command)
        /// </summary>
        public object[] Parameters { get; private set; }

        public Command(CommandTypeId typeId, object[] parameters) {
            // -1 marks a command that has not been queued yet; generated ids start at 1.
            Id = new IdType(-1);
            this.TypeId = typeId;
            this.Parameters = parameters;
        }

        [Serializable]
        public struct IdType : IEquatable<IdType> {
            public readonly int id;

            public IdType(int id) {
                this.id = id;
            }

            /// <summary>
            /// Two ids are equal when their ints are equal, which lets IdType serve as a dictionary
            /// key in CommandResultQueue.
            /// </summary>
            public override bool Equals(object obj) {
                return (obj is IdType) && id == ((IdType) obj).id;
            }

            bool IEquatable<IdType>.Equals(IdType other) {
                return this.id == other.id;
            }

            public override int GetHashCode() {
                return id.GetHashCode();
            }

            public override string ToString() {
                return id.ToString();
            }
        }
    }

    public class CommandQueue {
        private readonly Queue<Command> _queue = new Queue<Command>();

        private int _lastId = 0;

        /// <summary>
        /// Called only from Add while the lock is held. In the default unchecked context,
        /// incrementing int.MaxValue wraps to a negative number, which is reset to 1, so generated
        /// ids stay positive.
        /// </summary>
        private Command.IdType GenerateId() {
            _lastId++;
            if (_lastId < 0) {
                _lastId = 1;
            }
            return new Command.IdType(_lastId);
        }

        public void Add(Command command) {
            lock (_queue) {
                command.Id = this.GenerateId();
                // Pulse wakes one waiting thread, which gets the lock back after Add leaves it.
                _queue.Enqueue(command);
                // There could be some threads waiting for a command to appear in the queue
                Monitor.Pulse(_queue);
            }
        }

        public Command PeekNext() {
            lock (_queue) {
                if (_queue.Count == 0) {
                    // Waits only once, with no loop. If the queue is still empty after a wake-up
                    // or the one-second timeout, the result is null. PeekNext leaves the command
                    // in the queue, whereas Take removes it.
                    Monitor.Wait(_queue, TimeSpan.FromSeconds(1));
                }
                return (_queue.Count > 0) ? _queue.Peek() : null;
            }
        }

        public Command Take() {
            lock (_queue) {
                if (_queue.Count == 0) {
                    Monitor.Wait(_queue, TimeSpan.FromSeconds(1));
                }
                return (_queue.Count > 0) ? _queue.Dequeue() : null;
            }
        }

        public void Clear() {
            lock (_queue) {
                _queue.Clear();
            }
        }
    }
}
