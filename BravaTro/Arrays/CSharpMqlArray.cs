/*
 * Wraps an ordinary .NET array of any rank behind the IMqlArray members, passing indexers, Length,
 * Rank, GetLength and enumeration straight to the inner Array. IsAsSeries, Resize and Copy work
 * only on one-dimensional arrays. Turning series order on or off swaps the inner array for a
 * reversed clone, and Resize swaps it for a resized one, so the object ToArray returns can change
 * after those calls. Maximum and Minimum read the inner array as a double[]. Copy can grow its
 * destination through Resize.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BravaTro.Arrays {
    /// <summary>
    /// Base class for all MqlArrays.
    /// Supports any number of dimensions.
    /// </summary>
    public class CSharpMqlArray<TValue> : IMqlArray<TValue> {
        /// <summary>
        /// Inner array
        /// </summary>
        private Array _array;
        
        /// <summary>
        /// Indicates whether the array is in series order
        /// </summary>
        private bool _isAsSeries;
        
        public override TValue this[int index1] {
            get { return (TValue) _array.GetValue(index1); }
            set { _array.SetValue(value, index1); }
        }

        public override TValue this[int index1, int index2] {
            get { return (TValue) _array.GetValue(index1, index2); }
            set { _array.SetValue(value, index1, index2); }
        }

        public override TValue this[int index1, int index2, int index3] {
            get { return (TValue) _array.GetValue(index1, index2, index3); }
            set { _array.SetValue(value, index1, index2, index3); }
        }

        public override TValue this[int index1, int index2, int index3, int index4] {
            get { return (TValue) _array.GetValue(index1, index2, index3, index4); }
            set { _array.SetValue(value, index1, index2, index3, index4); }
        }

        /// <summary>
        /// Keeps the given array itself rather than a copy, so writes through the indexers show in
        /// the caller's array until IsAsSeries or Resize replaces the inner array.
        /// </summary>
        public CSharpMqlArray(Array array) {
            if (array == null) {
                // A null source becomes an empty array of TValue, so Length is 0, Copy returns 0
                // instead of throwing, and Resize can grow it.
                array = new TValue[0];
            }
            _array = array;
            _isAsSeries = false;
        }

        public override int Length {
            get { return _array.Length; }
        }

        public override int Rank {
            get { return _array.Rank; }
        }

        public override int GetLength(int dimension) {
            return _array.GetLength(dimension);
        }

        public override IEnumerator<TValue> GetEnumerator() {
            return _array.Cast<TValue>().GetEnumerator();
        }

        public override bool IsAsSeries {
            get { return _isAsSeries; }
            // Setting the value it already has does nothing. Otherwise, reversing once either way
            // maps index i to Length-1-i, so {1,2,3} reads as {3,2,1}, and switching back restores
            // the order.
            set {
                if (_isAsSeries != value) {
                    if (this.Rank != 1) {
                        // It doesn't make sense to reverse multidimensional arrays
                        throw new NotImplementedException("IsAsSeries is not implemented for multidimensional arrays.");
                    }
                    // Reversing a clone leaves the array passed to the constructor, or returned
                    // earlier by ToArray, in its old order.
                    var newAsSeriesArray = (Array) _array.Clone();
                    Array.Reverse(newAsSeriesArray);
                    _array = newAsSeriesArray;
                    _isAsSeries = value;
                }
            }
        }

        public override void Resize(int newLength1) {
            if (this.Rank != 1) {
                // What to do if dimension count is increased ?
                throw new NotImplementedException("Resize is not implemented for multidimensional arrays.");
            }
            // Copy items from the source array
            var newArray = (TValue[]) _array;
            Array.Resize(ref newArray, newLength1);
            _array = newArray;
        }

        /// <summary>
        /// Returns the live inner array, so changes made through it are seen by this object.
        /// </summary>
        public Array ToArray() {
            return _array;
        }

        /// <summary>
        /// Scans the range [start, stop), where count 0 means "to the end". It returns the index of
        /// the largest item, or -1 if the range is empty. Because the test is a strict &gt;, ties
        /// keep the first index: for {2,5,5,1} with count 0 and start 0 the result is 1.
        /// </summary>
        public override int Maximum(int count, int start) {
            var items = (double[]) _array;
            double maxValue = 0;
            int maxIndex = -1;
            int stop = (count == 0) ? items.Length : start + count;
            for (int idx = start; idx < stop; idx++) {
                // While maxIndex is -1 the first visited item is always taken, so the starting 0
                // never wins. For {-3,-1} the result is 1, not -1.
                if (items[idx] > maxValue || maxIndex == -1) {
                    maxValue = items[idx];
                    maxIndex = idx;
                }
            }
            return maxIndex;
        }
        
        /// <summary>
        /// Mirror of Maximum with &lt;. For {4,1,1,7} with count 0 and start 0 it returns 1, the
        /// first smallest. An empty range gives -1.
        /// </summary>
        public override int Minimum(int count, int start) {
            var items = (double[])_array;
            double minValue = 0;
            int minIndex = -1;
            int stop = (count == 0) ? items.Length : start + count;
            for (int idx = start; idx < stop; idx++) {
                if (items[idx] < minValue || minIndex == -1) {
                    minValue = items[idx];
                    minIndex = idx;
                }
            }
            return minIndex;
        }

        public override bool IsSeries {
            get { return false; }
        }

        /// <summary>
        /// A count of 0 means "everything from start_source on". With a source of length 10 and
        /// start_source 4, count becomes 6. A count that ends up 0 or less returns 0 before the
        /// destination is checked. The return value is the number of items copied.
        /// </summary>
        public override int Copy(IMqlArray<TValue> destArg, int start_dest = 0, int start_source = 0, int count = 0, bool isDestResizable = true) {
            var array = this._array;
            if (count == 0) {
                count = array.Length - start_source;
            }
            if (count <= 0) {
                return 0;
            }
            if (!(destArg is CSharpMqlArray<TValue>)) {
                throw new ArgumentException("The destination array must be a CSharpMqlArray.", "dest");
            }
            var dest = (CSharpMqlArray<TValue>) destArg;
            var destination = dest._array;
            // d is the room left after start_dest. For example, with destination length 5,
            // start_dest 3 and count 4, d is 2, so the destination is resized to 7 or, if it may
            // not be resized, the exception below is thrown.
            int d = destination.Length - start_dest;
            if (d < count) {
                if (!isDestResizable) {
                    throw new Exception("The destination array doesn't have enough space to copy all the elements. Use ArrayResize, or ArrayCopy with a CSharpMqlArray destination parameter.");
                }
                dest.Resize(start_dest + count);
                // Resize replaced the destination's inner array, so the local reference has to be
                // read again before copying.
                destination = dest._array;
            }
            // Copy elements
            Array.Copy(array, start_source, destination, start_dest, count);
            return count;
        }
    }
}
