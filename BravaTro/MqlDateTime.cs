using System;


namespace BravaTro
{
    public class MqlDateTime
    {
        private readonly Int64 _value;

        /// <summary>
        /// create new datetime structure by number of seconds since 1970.01.01 00:00:00
        /// </summary>
        public MqlDateTime(Int64 value)
        {
            _value = value;
        }

        /// <summary>
        /// create new datetime structure by standard system datetime
        /// </summary>
        public MqlDateTime(DateTime dateTimeValue)
        {
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, dateTimeValue.Kind);
            // DateTime.MinValue maps to 0, the "no date" value. The cast drops fractional seconds
            // toward zero, so 1.9 s becomes 1.
            _value = dateTimeValue.Equals(DateTime.MinValue) ? 0 : (Int64)(dateTimeValue.Subtract(startDate).TotalSeconds);
        }

        /// <summary>
        /// convert mql datetime structure value to .net DateTime structure
        /// </summary>
        public DateTime ToDateTime()
        {
            var startDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            // Zero returns DateTime.MinValue, mirroring the constructor. Otherwise 86400 gives
            // 1970-01-02 00:00:00 with Unspecified kind.
            if (_value != 0)
            {
                return startDate.AddSeconds(_value);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// convert mql datetime structure value to .net DateTime structure
        /// </summary>
        public static DateTime ToDateTime(Int64 value)
        {
            return new MqlDateTime(value).ToDateTime();
        }

        public Int64 IntValue
        {
            get { return _value; }
        }

    }

}
