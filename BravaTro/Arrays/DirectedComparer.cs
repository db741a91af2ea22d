/*
 * Compares two objects as IComparable, keeping their natural order when the direction is 0 and
 * reversing it for any other value. Only x has to implement IComparable; y is handed to
 * x.CompareTo as it is.
 */
using System;

namespace BravaTro.Arrays {
    public class DirectedComparer : System.Collections.IComparer {
        private readonly int _direction;

        public DirectedComparer(int direction) {
            _direction = direction;
        }
        
        public int Compare(object x, object y) {
            var xItem = x as IComparable;
            if (xItem == null) {
                throw new InvalidOperationException("One or more elements in array do not implement the IComparable interface.");
            }
            int comparison = xItem.CompareTo(y);
            // Negating the result flips the order: when x < y, direction 1 returns a positive
            // value.
            return (_direction == 0) ? comparison : -comparison;
        }
    }
}
