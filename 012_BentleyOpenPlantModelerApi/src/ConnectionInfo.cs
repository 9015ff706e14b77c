using System;
using Bentley.ECObjects.Instance;
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// A class which represents a connection at a port on a smart component on a piping run
    /// </summary>
    public class ConnectionInfo : IDisposable
    {
        #region Public Variables, Properties
        private BMECObject _object;

        /// <summary>
        /// The component (eg valve) which is connected at the port
        /// </summary>
        public BMECObject ComponentObject
        {
            get { return _object; }
            set { _object = value; }
        }

        private Port _port;

        /// <summary>
        /// The port.  eg Flange1 on a smart component
        /// </summary>
        public Port ComponentPort
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// No range is enforced, so the setter accepts any int, negative values included.
        /// </summary>
        private int _count;

        /// <summary>
        /// The count of smart components which are located at this port.  In reality this will almost always be either 0
        /// (no match) or 1 (one located component at the port
        /// </summary>
        public int LocatedObjectsCount
        {
            get { return _count; }
            set { _count = value; }
        }
        #endregion

        #region Constructors, Destructors
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="bmecObject">Component which is connected at the port</param>
        /// <param name="port">The port where the connection occurs</param>
        public ConnectionInfo(BMECObject bmecObject, Port port)
        {
            // LocatedObjectsCount is not set here, so it starts at 0, the default for int, until a
            // caller assigns it.
            _object = bmecObject;
            _port = port;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        public ConnectionInfo()
        {
            _object = null;
            _port = null;
            _count = 0;
        }

        /// <summary>
        /// Only the references are cleared, so LocatedObjectsCount keeps its value after Dispose.
        /// </summary>
        private void resetAll()
        {
            _object = null;
            _port = null;
        }

        /// <summary>
        /// The dispose function
        /// </summary>
        /// <param name="disposing">Whether managed objects the Dispose method should be called also.  This is not
        /// the finalizer so this should always be True</param>
        protected virtual void Dispose(bool disposing)
        {
            // When disposing is false nothing is cleared, so the references stay in place.
            if (disposing)
            {
                this.resetAll();
            }
        }

        /// <summary>
        /// The dispose function - it calls the main Dispose function.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Derived types that add a finalizer will not have it run after Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
