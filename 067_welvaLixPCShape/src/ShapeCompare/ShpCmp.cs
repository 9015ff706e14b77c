/*
 * Holds spiral geometry as plain mutable values: SimpleSpiralData carries a diameter, extra top
 * and bottom turns and a SimpleSpiralZoneCollection, whose items are SimpleSpiralZone objects with
 * length, pitch and turn count. Each copy constructor first runs the default constructor and then
 * calls Copy, so copying a data object reaches SimpleSpiralZoneCollection.Copy, which clones every
 * zone through the zone copy constructor. Disposing the collection disposes each zone it holds;
 * the zone and data Dispose methods release nothing and only set their flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace welvaLix.PC.Shape.ShapeCompare
{
    /// <summary>
    /// This class unlike Shape.Spriral.cs SpiralZone
    /// mimics the structure of Legacy
    /// PC.Shape.Spiral that uses only these 3 from the zone
    /// </summary>

    /// <summary>
    /// Simulate a Spiral Zone
    /// </summary>
    public class SimpleSpiralZone : IDisposable
    {
        #region " variables "
        private bool disposedValue = false;
        private double m_ZoneLength;
        private double m_ZonePitch;
        private double m_ZoneNumTurns;
        #endregion
        #region " dispose "
        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // No resources are held, so the block is empty; repeated calls just set the flag
            // again.
            if (!this.disposedValue)
            {
            }
            this.disposedValue = true;
        }

        #region " IDisposable Support "
        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
        #region "Properties"
        public double ZoneLength
        {
            get { return m_ZoneLength; }
            set { m_ZoneLength = value; }
        }
        public double ZonePitch
        {
            get { return m_ZonePitch; }
            set { m_ZonePitch = value; }
        }
        public double ZoneNumTurns
        {
            get { return m_ZoneNumTurns; }
            set { m_ZoneNumTurns = value; }
        }
        #endregion
        #region " methods "
        public void Copy(SimpleSpiralZone Other)
        {
            // Other must not be null; the three doubles are copied by value, so the two zones stay
            // independent afterwards.
            var src = Other;
            ZoneLength = src.ZoneLength;
            ZonePitch = src.ZonePitch;
            ZoneNumTurns = src.ZoneNumTurns;
        }
        #endregion
        #region " constructors "
        public SimpleSpiralZone()
            : base()
        {
            disposedValue = false;
        }
        public SimpleSpiralZone(SimpleSpiralZone Other)
            : this()
        {
            Copy(Other);
        }
        public SimpleSpiralZone(double InZoneLength, double InZonePitch, double InZoneNumTurns)
            : this()
        {
            // Values are stored as given with no range checks, so zero or negative pitch or turn
            // counts are accepted.
            ZoneLength = InZoneLength;
            ZonePitch = InZonePitch;
            ZoneNumTurns = InZoneNumTurns;
        }
        #endregion
    }

    /// <summary>
    /// Collection wrapper class around for Zone
    /// </summary>
    public class SimpleSpiralZoneCollection : CollectionBase, IDisposable
    {
        #region " variables "
        private bool disposedValue = false;
        #endregion
        #region " dispose "
        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                // Zones are disposed only on an explicit Dispose call, not when disposing is
                // false; once the flag is set, a second call skips the items.
                if (disposing)
                {
                    foreach (SimpleSpiralZone value in this)
                    {
                        value.Dispose();
                    }
                }
            }
            this.disposedValue = true;
        }

        #region " IDisposable Support "
        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
        #region " methods "
        public void Add(SimpleSpiralZone value)
        {
            // Going through CollectionBase.List rather than InnerList means its OnValidate and
            // OnInsert hooks run for each addition.
            this.List.Add((object)value);
        }
        public bool Contains(SimpleSpiralZone value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// The target array must have room from iStartIndex onward; it receives the same zone
        /// references, not copies.
        /// </summary>
        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }
        public int IndexOf(SimpleSpiralZone value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, SimpleSpiralZone value)
        {
            List.Insert(index, value);
        }
        public SimpleSpiralZone this[int index]
        {
            get
            {
                // The cast back from object gives callers a typed zone; an index outside 0 to
                // Count-1 throws ArgumentOutOfRangeException.
                return (SimpleSpiralZone)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public void Remove(SimpleSpiralZone value)
        {
            List.Remove(value);
        }
        /// <summary>
        /// Copy other to this
        /// </summary>
        /// <param name="Other"></param>
        public void Copy(SimpleSpiralZoneCollection Other)
        {
            // Items are appended after any existing ones rather than replacing them; Other must
            // not be this collection, since adding while enumerating the same list throws
            // InvalidOperationException.
            foreach (SimpleSpiralZone z in Other)
            {
                // Each zone is cloned, so edits to one collection's zones don't show in the other.
                Add(new SimpleSpiralZone(z));
            }
        }
        #endregion
        #region " constructors "
        public SimpleSpiralZoneCollection()
            : base()
        {
            disposedValue = false;
        }
        public SimpleSpiralZoneCollection(SimpleSpiralZoneCollection Other)
            : this()
        {
            Copy(Other);
        }
        #endregion
    }

    /// <summary>
    /// Simulate the legacy Shape.Spiral db
    /// </summary>
    public class SimpleSpiralData : IDisposable
    {
        #region " variables "
        private bool disposedValue = false;
        private double m_Diameter;
        private double m_XtraTurnsTop;
        private double m_XtraTurnsBottom;
        private SimpleSpiralZoneCollection m_Zones;
        #endregion
        #region " dispose "
        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
            }
            this.disposedValue = true;
        }

        #region " IDisposable Support "
        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
        #region "properties"
        public double Diameter
        {
            get { return m_Diameter; }
            set { m_Diameter = value; }
        }
        public double XtraTurnsTop
        {
            get { return m_XtraTurnsTop; }
            set { m_XtraTurnsTop = value; }
        }
        public double XtraTurnsBottom
        {
            get { return m_XtraTurnsBottom; }
            set { m_XtraTurnsBottom = value; }
        }
        public SimpleSpiralZoneCollection Zones
        {
            get { return m_Zones; }
            set { m_Zones = value; }
        }
        #endregion
        #region " methods "
        public void Copy(SimpleSpiralData Other)
        {
            var src = Other;
            Diameter = src.Diameter;
            XtraTurnsTop = src.XtraTurnsTop;
            XtraTurnsBottom = src.XtraTurnsBottom;
            // Zones must be non-null; the scalar fields are overwritten but zones are appended, so
            // copying a three-zone source onto data already holding two leaves five zones.
            Zones.Copy(src.Zones);
        }
        #endregion
        #region " constructors "
        public SimpleSpiralData()
            : base()
        {
            // Creating the collection here gives Copy and callers of Zones an empty target instead
            // of null.
            m_Zones = new SimpleSpiralZoneCollection();
            disposedValue = false;
        }
        public SimpleSpiralData(SimpleSpiralData Other)
            : this()
        {
            // Runs after this() has built the empty Zones collection, so the copied zones land in
            // a fresh list.
            Copy(Other);
        }
        #endregion
    }

}
