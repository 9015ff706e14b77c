// Members of the DesignSync contracts (145) that the differencing controls (006, Bentley.DesignSync.Controls) call.
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.Differencing
    {
    internal abstract partial class SourceObjectSet
        {
        /// <summary>Objects start undecided, as CreateObjectStatusInstance makes them.</summary>
        public AcceptState DefaultAcceptedState
            {
            get { return AcceptState.Undecided; }
            }
        }

    internal partial class ObjectStatus
        {
        /// <summary>No object is kept out of the object grid unless a caller says so.</summary>
        public bool FilterDisplay { get; set; }
        }
    }
