using Bentley.ECObjects.Instance;

namespace Bentley.OgrECMapping
    {
    ///<summary>
    /// This interface describes a cursor over the instances read from a data source.
    ///</summary>
    public interface IOgrInstanceCursor
        {
        /// <summary>
        /// Ends the use of the cursor; Read should not be called after this.
        /// </summary>
        void    Close();
        IECInstance        Read();
        /// <summary>
        /// Reports how many instances the cursor holds.
        /// </summary>
        int                ResultCount { get;}
        };
    }
