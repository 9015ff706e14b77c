/*
 * Gathers the file-backed instances, meaning those whose extended data carries a
 * FileBackedDescriptor, that can be reached from a set of root instances by walking their
 * relationships in either direction. Filter starts a depth-first walk from every root on every
 * page, and AddInstance recurses through the related instances. A shared ProcessedInstanceTracker
 * keeps any instance from being visited twice, which ends the walk on cycles. The instances found
 * are returned in a new pageable container fed by the private DataSupplyer.
 */
using System;
using System.Collections.Generic;

using Bentley.ECSystem;
using Bentley.ECSystem.Session;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.EC.Persistence;
using Bentley.Collections;

namespace Bentley.ECExchange
    {
    internal abstract class FileBackedInstanceFilter
        {
        /// <summary>
        /// Exposes an already-built sequence as the container's items; it owns nothing, so Dispose
        /// does nothing.
        /// </summary>
        private class DataSupplyer : IPageableContainerDataSupplier<IECInstance>
            {
            private IEnumerable<IECInstance> m_list;

            public DataSupplyer ( IEnumerable<IECInstance> list )
                {
                m_list = list;
                }

            #region IPageableContainerDataSupplier<ECInstance> Members

            public IEnumerable<IECInstance> Items
                {
                get { return m_list; }
                }

            #endregion

            #region IDisposable Members

            public void Dispose ()
                {
                }

            #endregion
            }

        // returns all file based instances reachable from the source instances through their relationships.
        public static PageableContainer<IECInstance> Filter ( ECSession ecSession, PageableContainer<IECInstance> source )
            {
            ProcessedInstanceTracker processed = new ProcessedInstanceTracker ( );
            // Keyed by ECKey, so an instance reached from several roots or paths is kept only
            // once.
            Dictionary<ECKey, IECInstance> files = new Dictionary<ECKey, IECInstance> ( );
            foreach ( IECInstance root in source.ElementsInAllPages )
                {
                AddInstance ( files, root, processed );
                }
            return new PageableContainer<IECInstance> ( ecSession, files.Count, -1, new DataSupplyer ( files.Values ) );
            }

        private static void AddInstance ( Dictionary<ECKey, IECInstance> map, IECInstance root, ProcessedInstanceTracker processed )
            {
            if ( null != processed && processed.IsProcessed ( root ) )
                return;

            ECKey rootKey = new ECKey ( root );
            // An instance that is not file-backed is not added, but its relationships are still
            // walked, so files reachable through it are still found.
            if ( NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn ( root.ExtendedData ) )
                {
                if ( !map.ContainsKey ( rootKey ) )
                    map.Add ( rootKey, root );
                }

            if ( null != processed )
                processed.MarkProcessed ( root );

            foreach ( IECRelationshipInstance relationship in root.GetRelationshipInstances ( ) )
                {
                // Takes the far end of the relationship: if the current instance is its source,
                // the walk goes to the target, otherwise to the source.
                IECInstance instance = rootKey.Equals ( new ECKey ( relationship.Source ) ) ? relationship.Target : relationship.Source;
                AddInstance ( map, instance, processed );
                }
            }
        }
    }
