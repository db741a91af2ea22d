/*
 * Read-only, one-dimensional view of a named series. Every read is sent as a command through the
 * execCommand delegate with this array's SeriesArrayId, and the answer comes from the command
 * result's ReturnValue. Nothing is cached: each indexer read, Length, Maximum, Minimum and Copy
 * starts a fresh command. Copy fetches the requested items as an array from the command's out
 * parameters, wraps it in a CSharpMqlArray and lets that class do the copy into the destination.
 * Members for more than one dimension, writing, resizing and changing series order throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BravaTro.Arrays {
    /// <summary>
    /// Predefined array variables like High, Low are time series.
    /// This basically means that you can only read data from such an array and index is always the series index,
    /// not the native index. 
    /// </summary>
    public class PredefinedVarMqlArray<TValue> : IMqlArray<TValue> {
        private const string NotImplDim = "PredefinedVarMqlArray can have only one dimension.";
        /// <summary>
        /// Runs a command of the given type with its parameters and returns the result. Every data
        /// member goes through it.
        /// </summary>
        private readonly Func<CommandTypeId, object[], CommandResult> _execCommand;

        public string Name { get; private set; }
        public int SeriesArrayId { get; private set; }

        public PredefinedVarMqlArray(Func<CommandTypeId, object[], CommandResult> execCommand, string name, int seriesArrayId) {
            _execCommand = execCommand;
            this.Name = name;
            this.SeriesArrayId = seriesArrayId;
        }

        public override TValue this[int index1] {
            get {
                // Parameters are the series id followed by the index. The index is passed on
                // unchanged, so it is the series index described above.
                var command = new object[] { SeriesArrayId, index1 };
                var result = _execCommand(CommandTypeId.ArrayIndexer, command);
                return (TValue) result.ReturnValue;
            }
            set { throw new NotImplementedException("Can't set a value, because PredefinedVarMqlArray is read-only."); }
        }

        public override TValue this[int index1, int index2] {
            get { throw new NotImplementedException(NotImplDim); }
            set { throw new NotImplementedException(NotImplDim); }
        }

        public override TValue this[int index1, int index2, int index3] {
            get { throw new NotImplementedException(NotImplDim); }
            set { throw new NotImplementedException(NotImplDim); }
        }

        public override TValue this[int index1, int index2, int index3, int index4] {
            get { throw new NotImplementedException(NotImplDim); }
            set { throw new NotImplementedException(NotImplDim); }
        }

        public override int Length {
            get {
                // Asked through a command on every call, so the length can differ from one call to
                // the next.
                var command = new object[] {SeriesArrayId};
                var result = _execCommand(CommandTypeId.ArraySize, command);
                return (int) result.ReturnValue;
            }
        }

        public override int Rank {
            get { return 1; }
        }

        public override int GetLength(int dimension) {
            // Dimension 0 gives Length; any other dimension gives 0 instead of throwing.
            return (dimension == 0) ? this.Length : 0;
        }

        public override IEnumerator<TValue> GetEnumerator() {
            // The length is read once, so enumeration stops at the size seen at the start and
            // sends one indexer command per item.
            for (int len = this.Length, i = 0; i < len; i++) {
                yield return this[i];
            }
        }

        public override bool IsAsSeries {
            get { return true; }
            set { throw new NotImplementedException("PredefinedVarMqlArray is always a series array."); }
        }

        public override void Resize(int newLength1) {
            throw new NotImplementedException("Can't resize a PredefinedVarMqlArray.");
        }

        public override int Maximum(int count, int start) {
            // count and start are passed on unchanged; the returned index is unboxed as an int.
            var command = new object[] {SeriesArrayId, count, start};
            var result = _execCommand(CommandTypeId.ArrayMaximum, command);
            return (int) result.ReturnValue;
        }

        public override int Minimum(int count, int start) {
            var command = new object[] {SeriesArrayId, count, start};
            var result = _execCommand(CommandTypeId.ArrayMinimum, command);
            return (int) result.ReturnValue;
        }

        public override bool IsSeries {
            get { return true; }
        }

        public override int Copy(IMqlArray<TValue> destArg, int start_dest = 0, int start_source = 0, int count = 0, bool isDestResizable = true) {
            // Only the series id, start_source and count are sent; start_dest and isDestResizable
            // are used locally afterwards.
            var command = new object[] {SeriesArrayId, start_source, count};
            var result = _execCommand(CommandTypeId.ArrayCopy, command);
            // With no out parameters newArray is null, which CSharpMqlArray turns into an empty
            // array, so the copy returns 0. Otherwise the fetched array already begins at
            // start_source, so the delegated copy reads from index 0 with count 0, meaning all
            // fetched items.
            var newArray = (result.OutParameters != null) ? (Array) result.OutParameters.FirstOrDefault() : null;
            // Make a copy of the source array
            var sourceArray = new CSharpMqlArray<TValue>(newArray);
            // Delegate to the original implementation
            return sourceArray.Copy(destArg, start_dest, 0, 0, isDestResizable);
        }
    }
}
