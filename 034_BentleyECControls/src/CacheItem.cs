using System;
using System.Data;
using Bentley.ECSystem;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Class to hold our data
    /// </summary>
    public class CacheItem
    {
        /// <summary>
        /// Construct from a index.
        /// </summary>
        public CacheItem(int index)
            : this(index, null)
        {
        }

        /// <summary>
        /// Construct from index and DataRow.
        /// </summary>
        public CacheItem(int index, DataRow dataRow)
        {
            // The one-argument constructor passes a null DataRow here.
            Index = index;
            DataRow = dataRow;
        }

        /// <summary>
        /// Defaults to -1, but both constructors overwrite it with the index they are given.
        /// </summary>
        public int Index = -1;
        public bool Checked;
        public bool CheckedReadOnly;
        public DataRow DataRow;
        public NavNode NavNode;
        public ECTypedKey ECTypedKey;
    }
}
