namespace BravaTro
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents a common abstract class for all MQL arrays.
	/// </summary>
    [DataContract]
    [Serializable]
    public abstract class IMqlArray<TValue> :
        IEnumerable<TValue>
	{
		#region Public Instance Properties
		/// <summary>
		/// Returns the first index of array dimension.
		/// Implements MQL operator []
		/// </summary>
		/// <param name="index1">First index in array
		/// or dimension.</param>
        public abstract TValue this[int index1] { get; set; }

		/// <summary>
		/// Returns the second index of array dimension.
		/// Implements MQL operator [,]
		/// </summary>
		/// <param name="index1">First index in array
		/// or dimension.</param>
		/// <param name="index2">Second index in all or
		/// dimension.</param>
        public abstract TValue this[int index1, int index2] { get; set; }

		/// <summary>
		/// Returns the third index of array dimension.
		/// Implements MQL operator [,,]
		/// </summary>
		/// <param name="index1">First index in array
		/// or dimension.</param>
		/// <param name="index2">Second index in all or
		/// dimension.</param>
		/// <param name="index3">Third index in all
		/// dimension.</param>
        public abstract TValue this[int index1, int index2, int index3] { get; set; }

		/// <summary>
		/// Returns the forth index of array dimension.
		/// Implements MQL operator[,,,]
		/// </summary>
		/// <param name="index1">First index in array
		/// or dimension.</param>
		/// <param name="index2">Second index in all or
		/// dimension.</param>
		/// <param name="index3">Third index in all
		/// dimension.</param>
		/// <param name="index4">Fourth index in all
		/// dimension.</param>
        public abstract TValue this[int index1, int index2, int index3, int index4] { get; set; }

		/// <summary>
		/// Returns the number of all elements in array.
		/// </summary>
        public abstract int Length { get; }

		/// <summary>
		/// Returns number of all dimensions in the array.
		/// </summary>
        public abstract int Rank { get; }

		/// <summary>
		/// Returns number of elements in the specififed dimension.
		/// </summary>
		/// <param name="dimension">Dimension to know the number of its elements.</param>
		/// <returns>Number of elements in the specified dimension.</returns>
		public abstract int GetLength(int dimension);

		/// <summary>
		/// Returns enumerator that iterates through the array.
		/// </summary>
		/// <returns>An <see cref="IEnumerator"/> instance specific for the Mql array.</returns>
        public abstract IEnumerator<TValue> GetEnumerator();

		/// <summary>
		/// Indicates if Mql array is as series array.
		/// Returns true if array is a timeseries array, false otherwise.
		/// </summary>
        public abstract bool IsAsSeries { get; set; }
		#endregion

		#region Public Instance Methods
		/// <summary>
		/// Change size of the first dimension of the array.
		/// </summary>
		/// <param name="newLength1">New size of all dimensions.</param>
        public abstract void Resize(int newLength1);

		/// <summary>
		/// Search a maximum value in the array with start index,
		/// and count of itens to be tested.
		/// </summary>
		/// <param name="count">Number of itens to be tested.</param>
		/// <param name="start">The start index for search.</param>
		/// <returns>Index of the maxiumum value of the array.</returns>
        public abstract int Maximum(int count, int start);

		/// <summary>
		/// Search a minimum value in the array with start index,
		/// and count of itens to be tested.
		/// </summary>
		/// <param name="count">Number of itens to be tested.</param>
		/// <param name="start">The start index for search.</param>
		/// <returns>Index of the minimum value of the array.</returns>
        public abstract int Minimum(int count, int start);

		/// <summary>
		/// Returns a value indicating wether this array is a timeseries array.
		/// </summary>
        public abstract bool IsSeries { get; }

		/// <summary>
		/// Copies itens from the destination array to the current array.
		/// </summary>
		/// <param name="dest">Destination array where itens will be copiedfrom.</param>
		/// <param name="start_dest">The start index of destination array.</param>
		/// <param name="start_source">The start index of the current array.</param>
		/// <param name="count">Number of items to be copied.</param>
		/// <param name="isDestResizable">Indicates if destination array is resizable or not.</param>
		/// <returns>Number of copied items.</returns>
        public abstract int Copy(IMqlArray<TValue> dest,
            int start_dest = 0, int start_source = 0, int count = 0,
            bool isDestResizable = true);

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the typed one, so derived classes implement
            // enumeration once.
            return GetEnumerator();
        }

        #endregion
	}
}
