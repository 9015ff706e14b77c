/*
 * Carries event data for a model-info change. The constructor converts the native old and new
 * ModelInfo pointers once, through Convert.ModelInfoToManaged. The getters return those stored
 * results together with the pre-change flag.
 */
namespace Bentley.DgnPlatformNET
    {
    using System;

    public class ModelInfoChangedEventArgs : System.EventArgs
        {
        private ModelInfo m_oldInfo;
        private ModelInfo m_newInfo;
        private bool m_isPreChange;
        internal unsafe ModelInfoChangedEventArgs (Bentley.DgnPlatform.ModelInfo* oldInfo, Bentley.DgnPlatform.ModelInfo* newInfo, bool isPreChange)
            {
            m_oldInfo = Convert.ModelInfoToManaged(oldInfo);
            m_newInfo = Convert.ModelInfoToManaged(newInfo);
            // isPreChange is stored as given; after construction, the getters do not read native
            // memory again.
            m_isPreChange = isPreChange;
            }
        public ModelInfo OldModelInfo
            {
            get { return m_oldInfo; }
            }
        public ModelInfo NewModelInfo
            {
            get { return m_newInfo; }
            }
        public bool IsPreChange
            {
            get { return m_isPreChange; }
            }

        }
    }
