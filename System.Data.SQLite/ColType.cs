using System;
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>
    /// Sqlite database column types
    /// </summary>
    public enum ColType
    {
        /// <summary>
        /// A column that contains text
        /// </summary>
        Text = 0,
        /// <summary>
        /// A column that contains dates
        /// </summary>
        DateTime = 1,
        /// <summary>
        /// A column that contains integers
        /// </summary>
        Integer = 2,
        /// <summary>
        /// A column that contains decimals
        /// </summary>
        Decimal = 3,
        /// <summary>
        /// A column that contains binary data
        /// </summary>
        BLOB = 4
    }
}
