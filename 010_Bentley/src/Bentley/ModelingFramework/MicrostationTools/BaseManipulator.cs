/*
 * An abstract base for a manipulator that keeps an origin point, a user id, type and description,
 * a selection state, an active index and a selectable flag in private fields. Each value except
 * the origin is exposed as a read/write property. The origin-taking constructors start in
 * CONTROL_SELECT_None with selection allowed. The flag-taking constructor starts in
 * CONTROL_SELECT_Never and leaves the origin unset. Derived types override DisplayControl and
 * ManipulatorType, and disposal runs through Dispose(bool).
 */
using System;
using Bentley.DgnPlatform;
using Bentley.GeometryNET;

namespace Bentley.ModelingFramework.MicrostationTools
{
    // Bentley.DPoint3d, the native core's point, would hide the geometry point inside namespace Bentley.
    using DPoint3d = Bentley.GeometryNET.DPoint3d;

    public abstract class BaseManipulator : IDisposable
    {
        /// <summary>
        /// The base class only stores these values in m_selectState and never acts on them itself.
        /// </summary>
        public enum ControlsSelectState
        {
            CONTROL_SELECT_None = 0,
            CONTROL_SELECT_Normal = 1,
            CONTROL_SELECT_Locked = 2,
            CONTROL_SELECT_Never = 3
        }

        /// <summary>
        /// The base version draws nothing and returns false. Overrides get raw pointers to a native
        /// button event and viewport, so the caller must keep both valid for the whole call.
        /// </summary>
        internal virtual unsafe bool DisplayControl(DgnButtonEvent* ev, Viewport* vp, bool hilite, BaseManipulator.ControlsSelectState state)
        {
            return false;
        }

        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Sets the same defaults as the origin-only constructor, except that userID is stored
        /// instead of 0.
        /// </summary>
        public BaseManipulator(DPoint3d manipulatorOrigin, int userID)
        {
            m_manipulatorOrigin = manipulatorOrigin;
            m_userID = userID;
            m_userDescription = null;
            m_userType = 0;
            m_selectState = ControlsSelectState.CONTROL_SELECT_None;
            m_activeManipulatorIndex = 0;
            m_AllowSelect = true;
        }

        /// <summary>
        /// The origin is never assigned here, so ManipulatorOrigin returns the default DPoint3d.
        /// isSelectable only sets AllowSelect, and SelectState starts at Never either way.
        /// </summary>
        public BaseManipulator(bool isSelectable)
        {
            m_userID = 0;
            m_userDescription = null;
            m_userType = 0;
            m_selectState = ControlsSelectState.CONTROL_SELECT_Never;
            m_activeManipulatorIndex = 0;
            m_AllowSelect = isSelectable;
        }

        public BaseManipulator(DPoint3d manipulatorOrigin)
        {
            m_manipulatorOrigin = manipulatorOrigin;
            m_userID = 0;
            m_userDescription = null;
            m_userType = 0;
            m_selectState = ControlsSelectState.CONTROL_SELECT_None;
            m_activeManipulatorIndex = 0;
            m_AllowSelect = true;
        }



        public DPoint3d ManipulatorOrigin
        {
            get
            {
                return m_manipulatorOrigin;
            }
        }

        public bool AllowSelect
        {
            get
            {
                return m_AllowSelect;
            }
            set
            {
                m_AllowSelect = value;
            }
        }

        public int UserType
        {
            get
            {
                return m_userType;
            }
            set
            {
                m_userType = value;
            }
        }
        /// <summary>
        /// No range check is made, so any int is stored, including negative values.
        /// </summary>
        public int ActiveManipulatorIndex
        {
            get
            {
                return m_activeManipulatorIndex;
            }
            set
            {
                m_activeManipulatorIndex = value;
            } 
        }
        public int UserID
        {
            get
            {
                return m_userID;
            }
            set
            {
                m_userID = value;
            }
        }

        public BaseManipulator.ControlsSelectState SelectState
        {
            get
            {
                return m_selectState;
            }
            set
            {
                m_selectState = value;
            }
        }

        /// <summary>
        /// The getter returns the stored string, or null when none has been set; every constructor
        /// starts it as null.
        /// </summary>
        public string UserDescription
        {
            get
            {
                if (m_userDescription != null)
                    return m_userDescription;
                else
                    return null;
            }
            set
            {
                m_userDescription = value;
            }
        }

        // Methods

        public virtual ManipulatorKind ManipulatorType()
        {
            return ManipulatorKind.STANDARD_SPRITE; //default for the basemanipulator
        }

        /// <summary>
        /// ReleaseResources runs only on the disposing path; with false, nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.ReleaseResources();
        }

        // IDisposable methods
        public void Dispose()
        {
            // Dispose(true) runs first so that overrides do their cleanup before SuppressFinalize
            // tells the GC it need not finalize this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private DPoint3d m_manipulatorOrigin;
        private string m_userDescription;
        private int m_userID;
        private int m_userType;
        private BaseManipulator.ControlsSelectState m_selectState;
        private int m_activeManipulatorIndex;
        private bool m_AllowSelect;
    }

 
}
