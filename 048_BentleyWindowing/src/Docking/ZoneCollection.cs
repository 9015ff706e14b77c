/*
 * Keeps an ordered list of Zone objects and adds lookup by reference, by index and by screen
 * point. Removing a zone reports whether it was present. Reading an index out of range gives null
 * instead of an exception. Disposing the collection disposes and removes each zone it holds.
 */
using System;
using System.Collections;
using System.Drawing;


namespace Bentley.Windowing.Docking
{

	public class ZoneCollection : CollectionBase, IDisposable
	{
        /// <summary>
        /// Add a Zone
        /// </summary>
        /// <param name="newZone"></param>
		public Zone Add( Zone newZone )
		{
            List.Add(newZone);
            return newZone;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the zone is not present; otherwise
        /// removes it and returns true.
        /// </summary>
        public bool Remove(Zone zone)
        {
            if (Contains(zone))
            {
                List.Remove(zone);
                return true;
            }
            else
                return false;
        }

        public bool Contains(Zone zone)
        {
            return List.Contains( zone );
        }

        /// <summary>
        /// Scans in list order and returns the first zone whose Bounds contain the point, so
        /// overlapping zones resolve to the earlier one; returns null when none match.
        /// </summary>
        public Zone Contains( Point point )
        {
            Zone allContent = null;
            foreach ( Zone content in this )
            {
                if( content.Bounds.Contains( point ) )
                {
                    allContent = content;
                    break;
                }
            }
            return allContent;
        }

		/// <summary>
		/// Concatenates zones collection to this zone collection
		/// </summary>
		/// <param name="zoneCollection"></param>
		public void Append( ZoneCollection zoneCollection )
		{
			// Each zone goes through Add, which does no duplicate check, so appending a zone
			// already held lists it twice.
			foreach( Zone zone in zoneCollection )
				Add( zone );
		}

        public Zone Insert(int position, Zone newZone)
        {
            List.Insert(position, newZone);
            return newZone;
        }


        /// <summary>
        /// Writes all Count zones into consecutive slots starting at index; the array must have at
        /// least index + Count elements.
        /// </summary>
        public void CopyTo( Zone[] zones, int index )
        {
            for( int i = 0; i < Count; i ++ )
                zones[ index + i ] = this[ i ];
        }
        
        // a.k.a. default property
        public Zone this[ int index ]
        {
            // An index outside 0..Count-1 makes the underlying list throw
            // ArgumentOutOfRangeException, which is caught and turned into null, so callers must
            // check the result.
            get{
                try
                {
                    return List[index] as Zone; 
                }
                
                catch (System.ArgumentOutOfRangeException)
                {
                    return null;
                }
                
                }
        }
        
        public int IndexOf( Zone zone )
        {
            return List.IndexOf( zone );
        }
       

		protected virtual void Dispose( bool disposing )
		{
			// stop from activating owner zones
			for( int i = Count - 1; i >= 0; i-- )
				this[i].IgnoreOnResize = true;

			// Every zone is flagged in a separate pass before any is disposed. Walking from
			// Count-1 down means each RemoveAt leaves the indices still to be visited unchanged.
			for( int i = Count - 1; i >= 0; i-- )
			{
				this[i].Dispose();
				RemoveAt( i );
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}
