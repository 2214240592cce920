namespace ProppFrexx.ImportExport.Helper
{
    /// <summary>
    /// A simple generic buffer that offers re-usable memory to be filled by a given
    /// method. The buffer also offers the ability to expose the intenral buffer 
    /// allowing for quicker iteration of the filled area.
    /// </summary>
    /// <typeparam name="T">Type of data the buffer holds.</typeparam>
    public class Buffer<T>
    {
        T[] _data;
        int _length;
        int _position;
        BufferFillCallback _fillCallback;

        /// <summary>
        /// </summary>
        /// <param name="capacity">The maximum amount of data this buffer can hold.</param>
        /// <param name="fillCallback">An optional <see cref="BufferFillCallback"/> callback delegate used by the <see cref="Fill()"/> method.</param>
        public Buffer(int capacity, BufferFillCallback fillCallback)
        {
            // A zero-length array is rejected because Fill(int) needs room for at least one new
            // item after any kept items.
            if (capacity < 1)
                throw new System.ArgumentOutOfRangeException(nameof(capacity), capacity, string.Empty);

            _data = new T[capacity];
            _fillCallback = fillCallback;
        }

        /// <summary>
        /// Indexer allows for accessing buffer directly (0 <= index < <see cref="Length"/>).
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T this[int index] => _data[index];

        /// <summary>
        /// Gets the <see cref="T"/> at the current <see cref="Position"/>.
        /// </summary>
        public T Current => _data[Position];

        /// <summary>
        /// Gets a direct reference to the internal data.
        /// </summary>
        public T[] Data => _data;

        /// <summary>
        /// Gets the maximum amount of data this instance can hold.
        /// </summary>
        public int Capacity => _data.Length;

        /// <summary>
        /// Gets the amount of data within this instance.
        /// </summary>
        public int Length
        {
            // Only Fill and Clear change the length; it counts the kept items plus whatever the
            // last callback wrote.
            get => _length;
            private set => _length = value;
        }

        /// <summary>
        /// Gets or sets the current read/write position of this instance.
        /// </summary>
        public int Position
        {
            // Setting this does no range check. Current reads _data[Position], so a position
            // between Length and Capacity returns stale data, and one outside the array throws.
            get => _position;
            set => _position = value;
        }

        /// <summary>
        /// Quick test to see whether or not the buffer is empty or if it should be filled.
        /// </summary>
        /// <returns>True if the buffer has data, false if it needs filling.</returns>
        public bool EnsureHasData()
        {
            // True while unread items remain. Otherwise it refills from index zero, which drops
            // everything already read. It is false when there is no callback or the callback wrote
            // nothing.
            return Position < Length || Fill(0);
        }

        /// <summary>
        /// Clears this instance of all data by settings the <see cref="Position"/> and 
        /// <see cref="Length"/> properties to zero.
        /// </summary>
        public void Clear()
        {
            Clear(false);
        }

        /// <summary>
        /// Clears this instance of all data by settings the <see cref="Position"/> and 
        /// <see cref="Length"/> properties to zero with an option to overwrite the already
        /// buffered data.
        /// </summary>
        /// <param name="purgeData">Set true to overwrite buffered data.</param>
        public void Clear(bool purgeData)
        {
            // Without purgeData the old items stay in the array and can still be seen through Data
            // and the indexer.
            Position = 0;
            Length = 0;
            if (purgeData)
                System.Array.Clear(_data, 0, _data.Length);
        }

        /// <summary>
        /// Fills the buffer using the delegate callback provided in the constructor (if there
        /// is one). This is a short hand for using <see cref="Fill(int)"/> with a 'keepCount'
        /// of zero.
        /// </summary>
        /// <returns>True if the buffer was filled with data, false if not.</returns>
        public bool Fill()
        {
            return Fill(0);
        }

        /// <summary>
        /// Fills the buffer using the delegate callback provided in the constructor (if there
        /// is one).
        /// </summary>
        /// <param name="keepCount">
        /// The number of items to move to the front of the internal buffer before filling the
        /// buffer. This is useful if the calling code does not want to lose the last bits of
        /// data it was looking at when filling the buffer with more data. Setting this to zero
        /// causes the <see cref="Position"/> to be reset back to zero and the whole buffer is
        /// filled with new data. The value should be less than the <see cref="Capacity"/> of 
        /// the buffer.
        /// </param>
        /// <returns>True if the buffer was filled with new data, false if not.</returns>
        public bool Fill(int keepCount)
        {
            // A negative count throws even when no callback is set, because this check runs first.
            if (keepCount < 0)
                throw new System.ArgumentOutOfRangeException(nameof(keepCount), keepCount, string.Empty);

            // Without a callback, Position and Length stay exactly as they were.
            if (_fillCallback == null)
                return false;

            if (keepCount == 0)
                Position = 0;
            else
            {
                // keepCount must leave at least one free slot. It must also not exceed Length, or
                // Array.Copy gets a negative source index and throws. Example: Length 100,
                // Position 95, keepCount 10 copies items 90..99 to 0..9, and Position becomes 10 -
                // (100 - 95) = 5, which is the same item as before. If keepCount is smaller than
                // the unread count (Length - Position), the position goes negative.
                if (keepCount >= _data.Length)
                    throw new System.ArgumentException("Value should be less than the buffer size.", nameof(keepCount));

                // Move the 'keepCount' number of records to the front.
                System.Array.Copy(_data, Length - keepCount, _data, 0, keepCount);

                // Update the position
                Position = keepCount - (Length - Position);
            }

            // The callback gets the whole array and writes from index keepCount on. It returns
            // only the number of new items, e.g. keepCount 10 and a return of 90 give Length 100.
            int count = _fillCallback(_data, keepCount);
            Length = count + keepCount;

            // False when nothing new arrived, even though the kept items are still counted in
            // Length.
            return count > 0;
        }

        /// <summary>
        /// A delegate callback method required by the Fill() method. The method
        /// is used to fill the given buffer array starting at a given offset. The method 
        /// returns the new length of the array less the offset.
        /// For example: if the buffer array has 1000 items and the offset is 100 then the
        /// method should return 900.
        /// </summary>
        /// <param name="buffer">The array of <see cref="T"/> to fill.</param>
        /// <param name="offset">The starting index in which to fill from.</param>
        /// <returns></returns>
        public delegate int BufferFillCallback(T[] buffer, int offset);
    }

    /// <summary>
    /// Derived class from RecordColumn for delimited records.
    /// </summary>
    public class DelimitedRecordColumn : RecordColumn
    {
        ///<summary>Creates a new ColumnDataObject with the specified name and type string.</summary>
        ///<param name="name">Name of the ColumnDataObject to create.</param>
        public DelimitedRecordColumn(string name) : base(name) { }

        /// <summary>
        /// Creates a new ColumnDataObject with the specified name and type string.
        /// </summary>
        /// <param name="name">Name of the ColumnDataObject to create.</param>
        /// <param name="dataType">System.Type of the Column.</param>
        public DelimitedRecordColumn(string name, System.Type dataType) : base(name, dataType) { }

        /// <summary>
        /// Creates a new ColumnDataObject with the specified name and type string.
        /// </summary>
        /// <param name="name">Name of the ColumnDataObject to create.</param>
        /// <param name="dataType">System.Type of the Column.</param>
        /// <param name="defaultValue">Default value of the Column.</param>
        public DelimitedRecordColumn(string name, System.Type dataType, object defaultValue) : base(name, dataType, defaultValue) { }
    }
}
