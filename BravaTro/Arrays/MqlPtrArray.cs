/*
 * Presents a block of unmanaged memory as an IMqlArray. The block holds the items one after
 * another in row-major order, with the number of items in each dimension given at construction.
 * GetOffset turns indices into an item position, and GetValue and SetValue turn that position into
 * a byte offset and use Marshal to read or write it. Only int and double elements are handled.
 * Enumeration walks every index tuple from ArrayIndexIterator in row-major order and reads each
 * one through GetValue, so the items come out in memory order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace BravaTro.Arrays {
    /// <summary>
    /// Represents an MQL-style array backed by a native array created by MQL.
    /// </summary>
    [Serializable]
    public class MqlPtrArray<TValue> : IMqlArray<TValue> {
        /// <summary>
        /// Dimensions of the array (number of items per each dimension).
        /// </summary>
        private readonly int[] _ranges;
        
        /// <summary>
        /// A pointer to the array.
        /// </summary>
        private readonly IntPtr _array;

        /// <summary>
        /// Total number of items in the array.
        /// </summary>
        private readonly int _length;

        /// <summary>
        /// A one-dimensional array with range1 items.
        /// </summary>
        public MqlPtrArray(IntPtr array, int range1) : this(array, new int[] { range1 }) { }
 
        /// <summary>
        /// The pointer must not be IntPtr.Zero. The ranges array is kept as given, so changing it
        /// afterwards changes Rank and GetLength, while the length counted here stays the same.
        /// </summary>
        public MqlPtrArray(IntPtr array, int[] ranges) {
            if (array == IntPtr.Zero) {
                throw new ArgumentNullException("array");
            }
            _ranges = ranges;
            _array = array;
            // The product of all ranges, starting from 1: {3,4} gives 12, and an empty ranges
            // array gives 1.
            _length = ranges.Aggregate(1, (a, b) => a * b);
        }

        /// <summary>
        /// Each indexer passes its indices to GetValue/SetValue, and GetOffset reads one index for
        /// each of the Rank dimensions.
        /// </summary>
        public override TValue this[int index1] {
            get { return GetValue(index1); }
            set { SetValue(value, index1); }
        }

        public override TValue this[int index1, int index2] {
            get { return GetValue(index1, index2); }
            set { SetValue(value, index1, index2); }
        }

        public override TValue this[int index1, int index2, int index3] {
            get { return GetValue(index1, index2, index3); }
            set { SetValue(value, index1, index2, index3); }
        }

        public override TValue this[int index1, int index2, int index3, int index4] {
            get { return GetValue(index1, index2, index3, index4); }
            set { SetValue(value, index1, index2, index3, index4); }
        }
        
        public override int Length {
            get { return _length; }
        }

        public override int Rank {
            get { return _ranges.Length; }
        }
        
        public override int GetLength(int dimension) {
            return _ranges[dimension];
        }

        /// <summary>
        /// Gets item location in the underlying array.
        /// </summary>
        private int GetOffset(int[] indices) {
            // Row-major position: each index is multiplied by the product of all later ranges.
            // With ranges {3,4} and indices {2,1} the offset is 2*4 + 1 = 9. The last dimension
            // has multiplier 1.
            var n = _ranges.Length;
            int result = 0;
            for (int i = 0; i < n; i++) {
                int multiplier = 1;
                // i == 0 : result += indices[0] * range[1] * range[2] * ... * range[n]
                // i == 1 : result += indices[1] * range[2] * range[3] * ... * range[n]
                for (int j = i+1; j < n; j++) {
                    multiplier *= _ranges[j];
                }
                result += indices[i] * multiplier;
            }
            return result;
        }

        /// <summary>
        /// Gets a value at the specified indices.
        /// </summary>
        public TValue GetValue(params int[] indices){
            // The item position times the element size gives the byte offset. For a double at
            // position 9 that is 9*8 = 72 bytes from the pointer.
            int offset = GetOffset(indices);
            // The element type is chosen once from TValue's TypeCode. Types other than Int32 and
            // Double throw NotImplementedException.
            var tc = Type.GetTypeCode(typeof (TValue));
            object result;
            switch (tc) {
                    case TypeCode.Int32:
                        result = Marshal.ReadInt32(_array, offset*sizeof(int));
                        break;
                    case TypeCode.Double:
                        // Marshal has ReadInt32 but no method that reads a double directly, so one
                        // double is copied into a one-item buffer.
                        var buf = new double[1];
                        Marshal.Copy(IntPtr.Add(_array, offset*sizeof(double)), buf, 0, 1);
                        result = buf[0];
                        break;
                    default:
                        throw new NotImplementedException();
            }
            return (TValue) result;
        }

        /// <summary>
        /// Sets a value at the specified indices.
        /// </summary>
        public void SetValue(TValue value, params int[] indices) {
            int offset = GetOffset(indices);
            // Boxing the value lets it be cast to the concrete int or double chosen by the type
            // code.
            object val = value;
            var tc = Type.GetTypeCode(typeof (TValue));
            switch (tc) {
                    case TypeCode.Int32:
                        Marshal.WriteInt32(_array, offset * sizeof(int), (int)val);
                        break;
                    case TypeCode.Double:
                        // Writes a double through a one-item array, for the same reason GetValue
                        // reads one through a buffer.
                        Marshal.Copy(new []{(double)val}, 0, IntPtr.Add(_array, offset*sizeof(double)), 1);
                        break;
                    default:
                        throw new NotImplementedException();
            }
        }

        public override IEnumerator<TValue> GetEnumerator() {
            // The iterator gives row-major index tuples, which match GetOffset's layout, so each
            // item is read exactly once in increasing memory order.
            var iterator = new ArrayIndexIterator<TValue>(this);
            var result = iterator
                .Select(GetValue)
                .GetEnumerator();
            return result;
        }

        public override bool IsAsSeries {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public override void Resize(int newLength1) {
            throw new NotImplementedException();
        }

        public override int Maximum(int count, int start) {
            throw new NotImplementedException();
        }

        public override int Minimum(int count, int start) {
            throw new NotImplementedException();
        }

        public override bool IsSeries {
            get { throw new NotImplementedException(); }
        }

        public override int Copy(IMqlArray<TValue> dest, int start_dest = 0, int start_source = 0, int count = 0, bool isDestResizable = true) {
            throw new NotImplementedException();
        }
    }
}
