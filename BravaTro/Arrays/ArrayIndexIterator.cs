using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BravaTro.Arrays {
    /// <summary>
    /// Iterates through all possible index combinations in the array.
    /// </summary>
    public class ArrayIndexIterator<TValue> : IEnumerable<int[]> {
        private readonly IMqlArray<TValue> _array;

        public ArrayIndexIterator(IMqlArray<TValue> array) {
            _array = array;
        }

        public IEnumerator<int[]> GetEnumerator() {
            // indices represented as a stack
            Stack<int> stack = new Stack<int>();

            // position (0, 0, ...)
            stack.Push(0);

            while (true) {
                // The bottom of the stack is the index in the first dimension, so the top is the
                // index in dimension Count - 1.
                bool isCurrentDimIndexValid = (stack.Peek() < _array.GetLength(stack.Count - 1));

                if (!isCurrentDimIndexValid) {
                    // An exhausted dimension is dropped, and the outer index is then advanced
                    // below; when the outermost is exhausted the stack empties and the loop ends.
                    stack.Pop();
                } else if (stack.Count < _array.Rank) {
                    // go to next dimension
                    stack.Push(0);
                    continue;
                }

                if (stack.Count == _array.Rank) {
                    // Reversed, the stack lists the first dimension first; the last index varies
                    // fastest, giving row-major order such as [0,0], [0,1], [1,0].
                    yield return stack.Reverse().ToArray();
                }

                if (stack.Count == 0) {
                    break;
                }
                
                // for the next loop iteration in the dimension ( e.g. a[0, 1] -> a[0, 2])
                stack.Push(stack.Pop() + 1);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
