/*
 * Read-only wrapper over a design history revision from the Bentley ISM 5.0 API. Each property
 * reads straight from the stored object with no wrapping, since all the values are ints and
 * strings, and GetInterface and GetOriginalObject both hand back that object.
 */
namespace ZensaTia
{
    using WellaNor;
    [System.Runtime.InteropServices.ComVisible(false)] 
    public class CIIsmDesignHistoryRevision : ITypeCast, IIsmDesignHistoryRevision
    {
        /// <summary>
        /// Assigned only in the constructor with no null test, so a null here throws on the first
        /// property read.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision mIIsmDesignHistoryRevision;

        public CIIsmDesignHistoryRevision(Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision IIsmDesignHistoryRevision)
        {
            this.mIIsmDesignHistoryRevision = IIsmDesignHistoryRevision;
        }

        #region IIsmDesignHistoryRevision Members

        public int MajorVersion
        {
            get { return mIIsmDesignHistoryRevision.MajorVersion; }
        }

        public int MinorVersion
        {
            get { return mIIsmDesignHistoryRevision.MinorVersion; }
        }

        public string Author
        {
            // Strings such as Author come back exactly as the API gives them, null included.
            get { return mIIsmDesignHistoryRevision.Author; }
        }

        public string Description
        {
            get { return mIIsmDesignHistoryRevision.Description; }
        }

        public string RepositoryPath
        {
            get { return mIIsmDesignHistoryRevision.RepositoryPath; }
        }

        [System.Runtime.InteropServices.ComVisible(false)] 
        public Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision GetInterface()
        {
            return this.mIIsmDesignHistoryRevision;
        }

        #endregion

        #region ITypeCast Members

        [System.Runtime.InteropServices.ComVisible(false)] 
        public object GetOriginalObject()
        {
            return this.mIIsmDesignHistoryRevision;
        }

        #endregion
    }
}
