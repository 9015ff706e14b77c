/*
 * Defines the records used around auto fitting. AutoFittingInfo pairs a BMECObject and a chosen
 * port index with native point pointers and a dimension resolver, and reports end shape and size
 * through that resolver. AutoFittingResult carries the outcome of one fitting step. FlangeEntry,
 * ClassEntry and JointEntry are named records of strings or string lists. ClassNameLibrary and
 * FlangeLibrary hold entries in insertion order and look them up by linear scan, returning the
 * first match or null. Disposing the libraries disposes their entries, and types that own lists
 * clear them and set them to null, so members reading those fields fail after Dispose.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;

using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
{
    partial class AutoFittingInfo : IDisposable
    {
        // status: auto disposed
        private unsafe DPoint3d* _intersectPt = null;
        /// <summary>
        /// Raw pointers to native DPoint3d values; the pointer getters below return these pointers
        /// themselves, so a caller reads and writes the same point this object refers to.
        /// </summary>
        private unsafe DPoint3d* _pt = null;
        private unsafe DPoint3d* _dir = null;
        private unsafe DPoint3d* _orientation = null;
        /// <summary>
        /// Source of EndData for Shape and every Width and Depth getter; Dispose sets it to null,
        /// after which those getters throw NullReferenceException.
        /// </summary>
        private DimensionResolver _resolver = null;

        private BMECObject _object; // never disposed, local reference
        /// <summary>
        /// Index into _object.Ports that ClosestPort reads; it must be a valid index into Ports for
        /// that getter to succeed.
        /// </summary>
        private Int32 _closest;
        string _endPrep;
        private BMdPersistChange _persistChange = BMdPersistChange.None;

        private unsafe DPoint3d* _originalPt;
        /// <summary>
        /// Set only from outside through OriginalPointSaved; nothing in this class ties the flag to
        /// the contents of _originalPt.
        /// </summary>
        private bool _originalPointSaved = false;
        private double _misalignmentAllowance;

        public string EndPrep
        {
            get { return _endPrep; }
        }

        public unsafe Boolean IsCoincident
        {
            get
            { 
                // Compares the point in _pt with the intersection point through the native call,
                // so both pointers must refer to valid points whenever this is read.
                return NativeMethods.mdlVec_pointEqualUOR(_pt, _intersectPt);
            }
        }

        public Boolean OriginalPointSaved 
        {
            get { return _originalPointSaved; }
            set { _originalPointSaved = value; }
        }

        public BMdPersistChange PersistChange
        {
            get { return _persistChange; }
            set { _persistChange = value; }
        }

        public Int32 Closest
        {
            get { return _closest; }
        }

        public BMECObject Object
        {
            get { return _object; }
        }

        public Bentley.Building.Mechanical.Components.BMdElementType ElementType
        {
            // Reads through _object, so it requires the object reference to be set.
            get { return _object.ElementType; }
        }

        public Bentley.Building.Mechanical.Components.BMdEndShape Shape
        {
            // Shape and the six size getters all read the resolver's current EndData directly,
            // with no caching or conversion in this class.
            get { return _resolver.EndData.Shape; }
        }

        /// <summary>
        /// Each dimension is exposed in three units, millimetres, spec units and UORs, and each
        /// value comes straight from EndData.
        /// </summary>
        public Double WidthInMM
        {
            get { return _resolver.EndData.WidthInMM; }
        }

        public Double WidthInSpecUnits
        {
            get { return _resolver.EndData.WidthInSpecUnits; }
        }

        public Double WidthInUors
        {
            get { return _resolver.EndData.WidthInUors; }
        }

        public Double DepthInMM
        {
            get { return _resolver.EndData.DepthInMM; }
        }

        public Double DepthInSpecUnits
        {
            get { return _resolver.EndData.DepthInSpecUnits; }
        }

        public Double DepthInUors
        {
            get { return _resolver.EndData.DepthInUors; }
        }

        /// <summary>
        /// Hands out the stored pointer rather than a copy of the point, so writes through it
        /// change what this object holds.
        /// </summary>
        public unsafe DPoint3d* Direction
        {
            get { return _dir; }
        }

        public unsafe DPoint3d* Orientation
        {
            get { return _orientation; }
        }

        public unsafe DPoint3d* Point
        {
            get { return _pt; }
        }

        public unsafe DPoint3d* OriginalPt
        {
            get { return _originalPt; }
        }

        public unsafe DPoint3d* IntersectPoint
        {
            get { return _intersectPt; }
        }

        public Port ClosestPort
        {
            // Indexes the object's Ports with _closest; an index outside Ports throws here.
            get { return _object.Ports[_closest]; }
        }

        public Double MisalignmentAllowance
        {
            get { return _misalignmentAllowance; }
            set { _misalignmentAllowance = value; }
        }

        #region IDisposable Members
        /// <summary>
        /// The attribute makes this method's handlers, here the finally below, eligible to run when
        /// the native freeing raises a corrupted-state exception.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // The resolver is disposed and set to null before the native memory is released,
                // so a repeated Dispose skips it.
                if (null != _resolver)
                {
                    _resolver.Dispose();
                    _resolver = null;
                }
                FreeNativeResources(true);
            }
            else
            {
                // The finally makes sure SuppressFinalize still runs even when releasing native
                // resources throws.
                try
                {
                    FreeNativeResources(false);
                }
                finally
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        public void Dispose()
        {
            // Runs the managed cleanup path first, then stops the finalizer from running because
            // cleanup is already done.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    } // end of class

    /// <summary>
    /// Plain result record holding the object placed or touched, how it was persisted, whether auto
    /// fitting applied and the kind of result; its Dispose only drops the object reference and does
    /// not dispose the object.
    /// </summary>
    public class AutoFittingResult : IDisposable
    {
        // status: auto disposed
        private BMECObject _object;
        private BMdPersistChange _persistChange;
        private Boolean _isAutoFitting;
        private BMdAutoFittingResult _autoFittingResult;

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                _object = null;
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Defaults describe a step where nothing has happened yet: no object, no persist change,
        /// not auto fitting, and an Unknown result.
        /// </summary>
        public AutoFittingResult()
        {
            _object = null;
            _persistChange = BMdPersistChange.None;
            _isAutoFitting = false;
            _autoFittingResult = BMdAutoFittingResult.Unknown;
        }

        public BMECObject Object
        {
            get { return _object; }
            set { _object = value; }
        }

        public BMdPersistChange PersistChange
        {
            get { return _persistChange; }
            set { _persistChange = value; }
        }

        public Boolean IsAutoFitting
        {
            get { return _isAutoFitting; }
            set { _isAutoFitting = value; }
        }

        public BMdAutoFittingResult AutoFittingResultType
        {
            get { return _autoFittingResult; }
            set { _autoFittingResult = value; }
        }
    } // end of class

    /// <summary>
    /// Maps a flange name to the end preparations it serves; FlangeLibrary.GetFlangeName searches
    /// these lists in order.
    /// </summary>
    class FlangeEntry : IDisposable
    {
        // status: auto disposed
        private String _name;
        private List<String> _endPreps;

        public FlangeEntry(String name)
        {
            _name = name;
            // EndPreps returns this live list, and there is no Add method, so callers fill the
            // entry by adding to that list directly.
            _endPreps = new List<String>();
        }

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // The null check turns a repeated Dispose into a no-op; after the first Dispose,
                // EndPreps returns null.
                if (null != _endPreps)
                {
                    _endPreps.Clear();
                    IDisposable disposable = _endPreps as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    _endPreps = null;
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public String Name
        {
            get { return _name; }
        }

        public List<String> EndPreps
        {
            get { return _endPreps; }
        }
    } // end of class

    /// <summary>
    /// Holds four strings that ClassNameLibrary matches on; it owns nothing to release, so
    /// Dispose(true) does no work.
    /// </summary>
    class ClassEntry : IDisposable
    {
        // status: auto disposed
        String _name;
        String _displayname;
        String _shape;
        String _componentType;

        /// <summary>
        /// Parameters come in the order componentType, shape, name, displayname, which differs from
        /// the field order, so callers must pass arguments in exactly this sequence.
        /// </summary>
        public ClassEntry(String componentType, String shape, String name, String displayname)
        {
            _name = name;
            _displayname = displayname;
            _shape = shape;
            _componentType = componentType;
        }

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == false)
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public String Name
        {
            get { return _name; }
        }

        public string DisplayName
        {
            get { return _displayname; }
        }

        public string Shape
        {
            get { return _shape; }
        }

        public String ComponentType
        {
            get { return _componentType; }
        }
    } // end of class

    class ClassNameLibrary : IDisposable
    {
        // status: auto disposed
        private List<ClassEntry> _classes;

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // Each non-null entry is disposed before the list is cleared and set to null; the
                // outer null check makes a second Dispose do nothing.
                if (null != _classes)
                {
                    foreach (ClassEntry entry in _classes)
                    {
                        if (null != entry)
                        {
                            entry.Dispose();
                        }
                    }
                    _classes.Clear();

                    IDisposable disposable = _classes as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();

                    _classes = null;
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public ClassNameLibrary()
        {
            _classes = new List<ClassEntry>();
        }

        public List<ClassEntry> Classes
        {
            get { return _classes; }
        }

        public void Add(ClassEntry classEntry)
        {
            // Neither null nor duplicate entries are rejected; with duplicates, the lookups below
            // return whichever entry was added first.
            _classes.Add(classEntry);
        }

        /// <summary>
        /// Scans in insertion order and returns the Name of the first entry whose display name,
        /// component type and shape all equal the arguments under ordinal, case-sensitive string
        /// ==. Example: with entries (Valve, Round, Gate, "Gate Valve") and then (Valve, Round,
        /// Gate2, "Gate Valve"), the call ("Valve", "Round", "Gate Valve") returns "Gate"; if
        /// nothing matches, the result is null.
        /// </summary>
        public string GetClassName(String compCategory, String shape, String displayName)
        {
            foreach (ClassEntry entry in _classes)
            {
                if (entry.DisplayName == displayName && 
                    entry.ComponentType == compCategory &&
                    entry.Shape == shape)
                    return entry.Name;
            }

            return null;
        }

        /// <summary>
        /// Reverse of GetClassName: it matches on the class name instead of the display name, uses
        /// the same first-match rule, and returns null when nothing matches.
        /// </summary>
        public string GetDisplayName(String compCategory, String shape, String className)
        {
            foreach (ClassEntry entry in _classes)
            {
                if (entry.Name == className && 
                    entry.ComponentType == compCategory &&
                    entry.Shape == shape)
                    return entry.DisplayName;
            }

            return null;
        }
    } // end of class 

    class FlangeLibrary : IDisposable
    {
        // status: auto disposed
        private List<FlangeEntry> _flanges;

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (null != _flanges)
                {
                    foreach (FlangeEntry entry in _flanges)
                    {
                        if (null != entry)
                        {
                            entry.Dispose();
                        }
                    }
                    _flanges.Clear();

                    IDisposable disposable = _flanges as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();

                    _flanges = null;
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        public FlangeLibrary()
        {
            _flanges = new List<FlangeEntry>();
        }

        public void Add(FlangeEntry flangeEntry)
        {
            _flanges.Add(flangeEntry);
        }

        /// <summary>
        /// Walks the flanges in insertion order and each flange's EndPreps in list order, returning
        /// the first flange that lists endPrep. If flanges A and B both list "X", the result is A
        /// when A was added first; if no flange lists it, the result is null.
        /// </summary>
        public string GetFlangeName(string endPrep)
        {
            foreach (FlangeEntry flange in _flanges)
            {
                foreach (string prep in flange.EndPreps)
                {
                    if (endPrep == prep)
                        return flange.Name;
                }
            }

            return null;
        }
    } // end of class 

    /// <summary>
    /// Named joint record with two end-preparation lists and a list of matching property names, all
    /// three filled by callers through their getters.
    /// </summary>
    class JointEntry : IDisposable
    {
        // status: auto disposed
        private String _name;
        private List<String> _firstEndPreps;
        private List<String> _secondEndPreps;
        private List<String> _matchingProperties;

        public JointEntry(string name)
        {
            _name = name;
            _firstEndPreps = new List<String>();
            _secondEndPreps = new List<String>();
            _matchingProperties = new List<String>();
        }

        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // Each list is guarded on its own, so Dispose tolerates any of them already being
                // null.
                if (null != _firstEndPreps)
                {
                    _firstEndPreps.Clear();
                    IDisposable disposable = _firstEndPreps as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    _firstEndPreps = null;
                }
                if (null != _secondEndPreps)
                {
                    _secondEndPreps.Clear();
                    IDisposable disposable = _secondEndPreps as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    _secondEndPreps = null;
                }

                if (null != _matchingProperties)
                {
                    _matchingProperties.Clear();
                    IDisposable disposable = _matchingProperties as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    _matchingProperties = null;
                }
            }
            else
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public String Name
        {
            get { return _name; }
        }

        public List<String> FirstEndPreps
        {
            get { return _firstEndPreps; }
        }

        public List<String> SecondEndPreps
        {
            get { return _secondEndPreps; }
        }

        public List<String> MatchingProperties
        {
            get { return _matchingProperties; }
        }
    }
} // end of namespace
