/*
 * Keeps an ordered list of zone cache entries, at most one per zone Id, that remember a zone's
 * last size, floating bounds, dock filter and fixed-size flag even while the zone itself is
 * detached. Every add and insert path goes through InternalAdd or InternalInsert, which first drop
 * any entry with the same Id, so adding a zone again replaces its entry and moves it. DeReference
 * and ReReference form a pair: the first saves the zone's LastSize and clears the entry's zone
 * reference, and the second restores it and hands the saved bounds back. The query methods and Has
 * properties only look at entries whose zone is currently attached. Disposal first marks every
 * attached zone to ignore resizing, then disposes entries from the end while coping with the list
 * shrinking underneath it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace Bentley.Windowing.Docking
{
    #region ZoneCacheCollection

    /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE"]/*' />
    public class ZoneCacheCollection : CollectionBase, IDisposable
    {
        /// <summary>
        /// Appends the entry after removing any entry with the same ZoneId, so a re-added zone
        /// moves to the end instead of appearing twice; for example, adding B' with B's Id to A,B,C
        /// gives A,C,B'.
        /// </summary>
        void InternalAdd (ZoneInfoCache zInfo)
        {
            Remove (zInfo.ZoneId);
            List.Add (zInfo);
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.ADD1"]/*' />
        public void Add(ZoneInfoCache zInfo)
        {
            InternalAdd(zInfo);
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.ADD2"]/*' />
        public ZoneInfoCache Add (Zone newZone)
        {
            // Each Add overload builds the entry and returns it so the caller can keep setting
            // properties on the instance that is actually stored.
            ZoneInfoCache zInfo = new ZoneInfoCache (newZone);
            InternalAdd (zInfo);
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.ADD3"]/*' />
        public ZoneInfoCache Add(Zone newZone, DockStyle filter)
        {
            ZoneInfoCache zInfo = new ZoneInfoCache(newZone, filter);
            InternalAdd (zInfo);
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.ADD4"]/*' />
        public ZoneInfoCache Add(Zone newZone, bool fixedSize)
        {
            ZoneInfoCache zInfo = new ZoneInfoCache(newZone, fixedSize);
            InternalAdd(zInfo);
            return zInfo;
        }

        void InternalInsert(int position, ZoneInfoCache zInfo)
        {
            // The old entry is removed before the position is used, so the position counts slots
            // after removal; with A,B,C, inserting a new B at 2 removes B, finds 2 equal to Count
            // and appends, giving A,C,B.
            Remove(zInfo.ZoneId);

            // A position at or past the end appends instead of throwing; a negative position still
            // reaches List.Insert, which rejects it.
            if (position < this.Count)
                List.Insert(position, zInfo);
            else
                List.Add(zInfo);
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.INS1"]/*' />
        public ZoneInfoCache Insert(int position, Zone newZone)
        {
            ZoneInfoCache zInfo = new ZoneInfoCache(newZone);
            InternalInsert(position, zInfo);
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.INS2"]/*' />
        public ZoneInfoCache Insert(int position, Guid newZoneId)
        {
            ZoneInfoCache zInfo = new ZoneInfoCache(newZoneId);
            InternalInsert(position, zInfo);
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.INS3"]/*' />
        public ZoneInfoCache Insert(int position, Zone newZone, DockStyle filter)
        {
            ZoneInfoCache zInfo = new ZoneInfoCache(newZone, filter);
            InternalInsert(position, zInfo);
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.INS4"]/*' />
        public ZoneInfoCache Insert(int position, Guid newZoneId, Rectangle floatingBounds)
        {
            // Goes through the plain Guid insert so the same-Id removal applies, then sets the
            // bounds on the stored entry.
            ZoneInfoCache zInfo = Insert (position, newZoneId);
            zInfo.FloatingBounds = floatingBounds;
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.INS5"]/*' />
        public ZoneInfoCache Insert(int position, Zone newZone, DockStyle filter, Rectangle floatingBounds)
        {
            ZoneInfoCache zInfo = Insert(position, newZone, filter);
            zInfo.FloatingBounds = floatingBounds;
            return zInfo;
        }

        
        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.IA"]/*' />
        public ZoneInfoCache InsertAfter (Zone siblingZone, Zone newZone)
        {
            // When the sibling is not in the list IndexOf gives -1, so the new zone is inserted at
            // position 0, the front of the list.
            int pos = IndexOf (siblingZone);
            return Insert (pos + 1, newZone);
        }


        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.MA"]/*' />
        public ZoneInfoCache MoveAfter(Zone siblingZone, Zone zone)
        {
            // The entry is fetched before removal so the same instance, with its cached size and
            // bounds, is put back at the new spot.
            ZoneInfoCache zUnk = this[zone];
            Remove (zone);
            // The sibling's index is looked up after the removal, so it matches the shortened
            // list; with A,B,C, moving A after C removes A, finds C at 1 and inserts at 2, giving
            // B,C,A.
            List.Insert (IndexOf (siblingZone) + 1, zUnk);
            return zUnk;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.MB"]/*' />
        public ZoneInfoCache MoveBefore(Zone siblingZone, Zone zone)
        {
            ZoneInfoCache zInfo = this[zone];
            Remove (zone);
            // The sibling must be in the list here, because a missing sibling gives an index of
            // -1, which List.Insert rejects.
            List.Insert (IndexOf (siblingZone), zInfo);
            return zInfo;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.RMV1"]/*' />
        public bool Remove(Zone zone)
        {
            return Remove (zone.Id);
        }

        /// <summary>
        /// Matches by Id only, so it removes an entry whether or not its zone is currently
        /// attached; returns false when no entry has that Id.
        /// </summary>
        bool Remove(Guid zoneID)
        {
            int i = IndexOf (zoneID);
            if (i != -1)
            {
                List.RemoveAt (i);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.DEREF1"]/*' />
        public bool DeReference(Zone zone)
        {
            // A null zone gets a state of 0 here only so the argument can be built; the next
            // overload finds no entry for null and returns false.
            return DeReference(zone, Rectangle.Empty, (zone != null) ? zone.State : 0);
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.DEREF2"]/*' />
        public bool DeReference(Zone zone, Rectangle floatingBounds, ZoneState newState)
        {
            int i = IndexOf (zone);
            if(i != -1)
            {
                ZoneInfoCache zInfo = this[i];

                // Only an attached entry is updated; an entry that is already detached keeps the
                // size and bounds it saved earlier, and the method still returns true because the
                // entry exists.
                if (zInfo.Zone != null)
                {
                    zInfo.LastSize = zone.LastSize;
                    // The entry itself stays in the list with its cached data, so a later
                    // ReReference with a zone of the same Id can find it again.
                    zInfo.Zone = null;

                    // Passing Rectangle.Empty leaves the previously cached floating bounds
                    // unchanged.
                    if (Rectangle.Empty != floatingBounds)
                        zInfo.FloatingBounds = floatingBounds;
                }
                return true;
            }
            return false;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.REREF1"]/*' />
        public bool ReReference(Zone zone)
        {
            Rectangle fBounds;
            return ReReference (zone, out fBounds);
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.REREF2"]/*' />
        public bool ReReference (Zone zone, out Rectangle floatingBounds)
        {
            int i = IndexOf (zone);
            if (i != -1)
            {
                ZoneInfoCache zInfo = this[i];

                // Reattaches the zone and pushes the cached LastSize back into it, which
                // overwrites whatever size the zone had.
                zInfo.Zone = zone;
                zone.LastSize = zInfo.LastSize;
                floatingBounds = zInfo.FloatingBounds;
                return true;
            }
            // The out value must be set on every path, so a missing or null zone yields an empty
            // rectangle with false.
            floatingBounds = Rectangle.Empty;
            return false;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.CON"]/*' />
        public bool Contains (Zone zone)
        {
            return (IndexOf (zone) != -1);
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.CT"]/*' />
        public void CopyTo (ZoneInfoCache[] zoneInfo, int index)
        {
            // Copies Count entries starting at index, so the array needs at least index plus Count
            // slots.
            for (int el=0; el<Count; el++)
                zoneInfo[index+el] = this[el];
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.THIS"]/*' />
        public ZoneInfoCache this[int index]
        {
            get { return List[index] as ZoneInfoCache; }
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.ZONE"]/*' />
        public ZoneInfoCache this[Zone zone]
        {
            get 
            {  int i = IndexOf (zone);
                if (i != -1)
                    return List [IndexOf (zone)] as ZoneInfoCache;
                else
                    return null;
            }
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.MET.IOF"]/*' />
        public int IndexOf (Zone zone)
        {
            // A null zone is treated as not found, which makes Contains, DeReference, ReReference
            // and the zone indexer return their not-found results for null.
            if (zone == null)
                return -1;
            return IndexOf (zone.Id);
        }

        int IndexOf (Guid zoneId)
        {
            // Linear scan returning the first match; because adds and inserts remove duplicates
            // first, the first match is the only one.
            for (int i=0; i<Count; i++)
            {
                if (this[i].ZoneId == zoneId)
                    return i;
            }
            return -1;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.GETVISCZ"]/*' />
        public ZoneCollection GetVisibleContentZones ()
        {
            ZoneCollection cList = new ZoneCollection ();
            foreach (ZoneInfoCache zInfo in this)
            {
                // Detached entries, whose Zone is null, are skipped by this and every other query.
                if (zInfo.Zone != null && zInfo.Zone.HasVisibleContent)
                    cList.Add (zInfo.Zone);
            }
            return cList;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.GETVISSZ"]/*' />
        public ZoneCollection GetVisibleSizableContentZones ()
        {
            ZoneCollection cList = new ZoneCollection ();
            foreach (ZoneInfoCache zInfo in this)
            {
                // Entries flagged FixedSize are left out, so only zones the layout may resize are
                // returned.
                if (zInfo.Zone != null && 
                    zInfo.Zone.HasVisibleContent &&
                    !zInfo.FixedSize)
                    cList.Add (zInfo.Zone);
            }
            return cList;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.GETALLCZ"]/*' />
        public ZoneCollection GetAllContentZones ()
        {
            ZoneCollection cList = new ZoneCollection ();
            foreach (ZoneInfoCache zInfo in this)
            {
                if (zInfo.Zone != null && zInfo.Zone.HasContent)
                    cList.Add (zInfo.Zone);
            }
            return cList;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.GETVISCZIDS"]/*' />
        public ZoneCollection GetVisibleContentZones (DockStyle filter)
        {
            ZoneCollection cList = new ZoneCollection ();
            foreach (ZoneInfoCache zInfo in this)
            {
                // The filter must match exactly; an entry with a different DockStyle is skipped
                // even if its zone is visible.
                if (zInfo.Zone != null && 
                    zInfo.Zone.HasVisibleContent &&
                    zInfo.Filter == filter)
                    cList.Add (zInfo.Zone);
            }
            return cList;
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.HASVISC"]/*' />
        public bool HasVisibleContent
        {
            get
            {
                bool hasContent = false;

                // Stops at the first attached zone with visible content; an empty list, or one
                // with only detached entries, gives false.
                foreach (ZoneInfoCache zInfo in this)
                {
                    if (zInfo.Zone != null && zInfo.Zone.HasVisibleContent)
                    {
                        hasContent = true;
                        break;
                    }
                }
                return hasContent;
            }
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.HASVISSC"]/*' />
        public bool HasVisibleSizableContent
        {
            get
            {
                bool hasContent = false;

                // Like HasVisibleContent, but visible zones in fixed-size entries do not count.
                foreach (ZoneInfoCache zInfo in this)
                {
                    if (zInfo.Zone != null && 
                        zInfo.Zone.HasVisibleContent &&
                        !zInfo.FixedSize)
                    {
                        hasContent = true;
                        break;
                    }
                }
                return hasContent;
            }
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.HASC"]/*' />
        public bool HasContent
        {
            get
            {
                bool hasContent = false;

                foreach (ZoneInfoCache zInfo in this)
                {
                    if (zInfo.Zone != null && zInfo.Zone.HasContent)
                    {
                        hasContent = true;
                        break;
                    }
                }
                return hasContent;
            }
        }

        /// <include file='Docs/ZoneCacheCollection.xml' path='Docs/part[@name="ZONECACHE.PROP.CANAH"]/*' />
        public bool CanAutoHide
        {
            get
            {
                // Starts true, so an empty list or one with only detached entries can auto-hide;
                // one attached zone that cannot is enough to make it false.
                bool canAutoHide = true;

                foreach (ZoneInfoCache zInfo in this)
                {
                    if (zInfo.Zone != null && !zInfo.Zone.CanAutoHide)
                    {
                        canAutoHide = false;
                        break;
                    }
                }

                return canAutoHide;
            }
        }

        #region Dispose
        /// <summary>
        /// Releases the cached zones.
        /// </summary>
        protected virtual void Dispose (bool disposing)
        {
            // Every attached zone gets IgnoreOnResize before any entry is disposed, so the flag is
            // already set on all of them while the disposals below run.
            for (int i=Count-1; i>=0; i--)
            {
                if (this[i].Zone != null)
                    this[i].Zone.IgnoreOnResize = true;
            }
            for (int i=Count-1; i>=0; i--)
            {
                // Careful here. The zone, when disposed, may dispose zones that are in this list, thus
                // causing an error when trying to dispose and item that no longer exists
                this[i].Dispose ();
                // Disposing a zone can empty the list, so this stops once the list is empty. If
                // the list only shrinks, the index is pulled back so it stays within the list.
                if (Count == 0)
                    break;
                // Example: with five entries, disposing at index 4 removes three, leaving a Count
                // of 2; i is set to 2 and the loop step lowers it to 1, the last valid index.
                if (i > Count)
                    i = Count;
            }
        }
        /// <summary>
        /// This should be called when you need to release resources,
        /// and not as a replacement for ~Object().
        /// </summary>
        public void Dispose ()
        {
            Dispose (true);
            // Tells the runtime not to run finalization for this instance, since its cleanup has
            // already been done.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion
}
