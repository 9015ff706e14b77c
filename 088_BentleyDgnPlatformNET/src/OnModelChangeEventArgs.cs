using System;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// The event argument object sent with TransactionManager.OnModelChange event.
///The Model property contains the model affected. ModelInfo contains the change
///made to that model. IsPreChange signals whether the change has not yet been done.
///The Action is the specific change.
/// </summary>
    public class OnModelChangeEventArgs : System.EventArgs
    {
        //  Private datamembers.
        private DgnModel m_model;
        /// <summary>
        /// The fields are set once in the constructor and have no setters, so a handler cannot
        /// alter what later handlers in the same invocation list see.
        /// </summary>
        private ModelInfo m_modelInfo;
        private bool m_isPreChange;
        private ChangeTrackAction m_action;
        private bool m_isUndo;
        private bool m_isRedo;

        //  Constructor.
        internal OnModelChangeEventArgs(DgnModel model, ModelInfo modelInfo, bool isPreChange, ChangeTrackAction action, bool isUndo, bool isRedo)
        {
            // The values are stored exactly as passed, with no check that isUndo and isRedo are
            // not both true.
            m_model = model;
            m_modelInfo = modelInfo;
            m_isPreChange = isPreChange;
            m_action = action;
            m_isUndo = isUndo;
            m_isRedo = isRedo;
        }

        /// <summary>  Return Model affected by the transaction.</summary>
        public DgnModel           Model      { get { return m_model; }}
        /// <summary>  Return ModelInfo describing the transaction.</summary>
        public ModelInfo          ModelInfo  { get { return m_modelInfo; }}
        /// <summary> Return IsPreChange.</summary>
        public bool               IsPreChange     { get { return m_isPreChange; }}
        /// <summary> Return Action.</summary>
        public ChangeTrackAction  Action     { get { return m_action; }}
        /// <summary> Return IsUndo.</summary>
        public bool               IsUndo     { get { return m_isUndo; }}
        /// <summary> Return IsRedo.</summary>
        public bool               IsRedo     { get { return m_isRedo; }}
    };
}
