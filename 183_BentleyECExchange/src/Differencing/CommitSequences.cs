using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Represents all the information relavant to a commit operation - the target that instances should be commited to,
    /// the new instances, the updated instances, the deleted instances, and the removed backed files.
    /// </summary>
    public class CommitSequences : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Indicates whether the dispose method has been called.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// A connection to the target, where commit affects instances will be applys. 
        /// </summary>
        private RepositoryConnection _targetConnection = null;

        /// <summary>
        /// Indicates the new instances that should be committed.
        /// </summary>
        private IPageableContainerDataSupplier<IECInstance> _new = null;

        /// <summary>
        /// Indicates the updated instances that should be committed to the target.
        /// </summary>
        private IPageableContainerDataSupplier<IECInstance> _updated = null;

        /// <summary>
        /// Holds the new and updated instances as one sequence, new first and then updated. It is
        /// null when both of those lists are null or empty.
        /// </summary>
        private IPageableContainerDataSupplier<IECInstance> _newOrUpdated = null;
        
        /// <summary>
        /// Indicates the deleted instances that should be committed to the target.
        /// </summary>
        private IPageableContainerDataSupplier<IECInstance> _deleted = null;

        /// <summary>
        /// Indicates the removed backed files that should be committed to the target.
        /// </summary>
        private IPageableContainerDataSupplier<IECInstance> _removedBackedFiles = null;

        /// <summary>
        /// Indicates the amount of new instances that should be committed.
        /// </summary>
        private int _newCount;

        /// <summary>
        /// Indicates the amount of updated instances that should be committed to the target.
        /// </summary>
        private int _updatedCount;

        /// <summary>
        /// Indicates the amount of deleted instances that should be committed to the target.
        /// </summary>
        private int _deletedCount;

        /// <summary>
        /// Indicates the amount of removed backed files that should be committed to the target.
        /// </summary>
        private int _removedBackedFilesCount;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Creates a CommitSequences
        /// </summary>
        /// <param name="newItems">The new instances to be applied to the target.</param>
        /// <param name="updatedItems">The updated items to be applied to the target.</param>
        /// <param name="deletedItems">The deleted items to be applied to the target.</param>
        /// <param name="removedBackedFiles">The removed backed files to be applied to the target.</param>
        /// <param name="targetConnection">Connection to the target of the operation.</param>
        public CommitSequences(List<IECInstance> newItems, List<IECInstance> updatedItems, List<IECInstance> deletedItems, 
            List<IECInstance> removedBackedFiles, RepositoryConnection targetConnection)
        {   
            // Capacity 2 because at most the new list and the updated list are added. The combined
            // supplier reads these lists lazily, so the caller must not change them after
            // construction.
            List<IEnumerable<IECInstance>> newOrUpdates = new List<IEnumerable<IECInstance>>(2);
            // Null and empty lists are treated the same. The supplier stays null and the count
            // stays 0, so CreateNewContainer returns null rather than an empty container.
            if (null != newItems && newItems.Count > 0)
            {
                this._new = new ForwardCursorDataSupplier<IECInstance>(newItems);
                this._newCount = newItems.Count;
                newOrUpdates.Add(newItems);
            }

            if (null != updatedItems && updatedItems.Count > 0)
            {
                this._updated = new ForwardCursorDataSupplier<IECInstance>(updatedItems);
                this._updatedCount = updatedItems.Count;
                newOrUpdates.Add(updatedItems);
            }

            // The combined sequence is only built when at least one of the two lists had items.
            // That keeps NewOrUpdated null exactly when NewOrUpdatedCount is 0.
            if (newOrUpdates.Count > 0)
                this._newOrUpdated = new ForwardCursorDataSupplier<IECInstance>(EnumerableAggregator<IECInstance>.GetAllItems(newOrUpdates));

            // Deleted instances are kept out of the combined sequence. They always reach the
            // target through their own supplier and count.
            if (null != deletedItems && deletedItems.Count > 0)
            {
                this._deleted = new ForwardCursorDataSupplier<IECInstance>(deletedItems);
                this._deletedCount = deletedItems.Count;
            }

            if (null != removedBackedFiles && removedBackedFiles.Count > 0)
            {
                this._removedBackedFiles = new ForwardCursorDataSupplier<IECInstance>(removedBackedFiles);
                this._removedBackedFilesCount = removedBackedFiles.Count;
            }

            // A null connection is accepted here. It is only rejected later, when CreateContainer
            // is called with a non-null supplier.
            this._targetConnection = targetConnection;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// The connection to the target, where commit affects instances will be applys. 
        /// </summary>
        public RepositoryConnection TargetConnection
        {
            // Every getter and setter throws ObjectDisposedException once Dispose has run.
            get 
            {
                CheckIfDisposed();
                return this._targetConnection; 
            }
            set 
            {
                CheckIfDisposed();
                this._targetConnection = value;
            }
        }

        /// <summary>
        /// The new instances that should be committed to the target.
        /// </summary>
        public IPageableContainerDataSupplier<IECInstance> New
        {
            get 
            {
                CheckIfDisposed();
                return this._new; 
            }
        }

        /// <summary>
        /// The updated instances that should be committed to the target.
        /// </summary>
        public IPageableContainerDataSupplier<IECInstance> Updated
        {
            get 
            {
                CheckIfDisposed();
                return this._updated; 
            }
        }

        /// <summary>
        /// The new and updated instances that should be committed to the target.
        /// </summary>
        public IPageableContainerDataSupplier<IECInstance> NewOrUpdated
        {
            get
            {
                CheckIfDisposed();
                return this._newOrUpdated;
            }
        }

        /// <summary>
        /// The deleted instances that should be committed to the target.
        /// </summary>
        public IPageableContainerDataSupplier<IECInstance> Deleted
        {
            get 
            {
                CheckIfDisposed();
                return this._deleted; 
            }
        }

        /// <summary>
        /// The amount of new instances that should be committed to the target.
        /// </summary>
        public int NewCount
        {
            get 
            {
                CheckIfDisposed();
                return this._newCount; 
            }
        }

        /// <summary>
        /// The amount of updated instances that should be committed to the target.
        /// </summary>
        public int UpdatedCount
        {
            get
            {
                CheckIfDisposed();
                return this._updatedCount; 
            }
        }

        /// <summary>
        /// The amount of new and updated instances that should be committed to the target.
        /// </summary>
        public int NewOrUpdatedCount
        {
            get
            {
                CheckIfDisposed();
                // Computed from the two stored counts. For example, 3 new and 2 updated gives 5,
                // matching the number of items yielded by NewOrUpdated.
                return this._newCount + this._updatedCount; 
            }
        }

        /// <summary>
        /// The amount of deleted instances that should be committed to the target.
        /// </summary>
        public int DeletedCount
        {
            get 
            {
                CheckIfDisposed();
                return this._deletedCount; 
            }
        }

        /// <summary>
        /// The removed backed files that should be committed to the target.
        /// </summary>
        public IPageableContainerDataSupplier<IECInstance> RemovedBackedFiles
        {
            get 
            {
                CheckIfDisposed();
                return this._removedBackedFiles; 
            }
        }

        /// <summary>
        /// The amount of removed backed files that should be committed to the target.
        /// </summary>
        public int RemovedBackedFilesCount
        {
            get 
            {
                CheckIfDisposed();
                return this._removedBackedFilesCount; 
            }
        }

        /// <summary>
        /// Return the amount of the total amount of changes that should be applied.
        /// </summary>
        public int OveralCount 
        {
            // This reads the public counts, so after Dispose it throws. For example, 3 new, 2
            // updated, 1 deleted and 0 removed files gives 6.
            get 
            { 
                return NewOrUpdatedCount + DeletedCount + RemovedBackedFilesCount; 
            } 
        }

        /// <summary>
        /// Gets whether or not this CommitSequences is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True when no list had any items. In that case every Create...Container method
                // returns null.
                return 0 == OveralCount;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dispose the containers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="disposing"><see langword="true" /> if managed resources should
        /// be disposed; otherwise, <see langword="false" />.</param>
        private void Dispose(bool disposing)
        {
            // A second call skips the disposal step. The flag is set outside the check, which is
            // harmless because it is already true.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // The getters are used here before the flag is set, so they do not throw
                    // during disposal. The combined supplier is disposed on its own, separately
                    // from New and Updated.
                    if (null != this.New) 
                        this.New.Dispose();
                    if (null != this.Updated) 
                        this.Updated.Dispose();
                    if (null != this.NewOrUpdated)
                        this.NewOrUpdated.Dispose();
                    if (null != this.Deleted) 
                        this.Deleted.Dispose();
                    if (null != this.RemovedBackedFiles) 
                        this.RemovedBackedFiles.Dispose();
                }
            }
            this._disposed = true;
        }
                
        /// <summary>
        /// Return a new container containing all the new instances that should be commited to the target.
        /// </summary>
        /// <param name="pageSize">The page size that should be used while constructing the new container.</param>
        /// <returns>A container holding the new instances that should be committed to the target.</returns>
        public PageableContainer<IECInstance> CreateNewContainer(int pageSize)
        {
            return CreateContainer(New, this.NewCount, pageSize);
        }

        /// <summary>
        /// Return a new container containing the updated instances that should be commited to the target.
        /// </summary>
        /// <param name="pageSize">The page size that should be used while constructing the new container.</param>
        /// <returns>A container holding the updated instances that should be committed to the target.</returns>
        public PageableContainer<IECInstance> CreateUpdatedContainer(int pageSize)
        {
            return CreateContainer(Updated, UpdatedCount, pageSize);
        }

        /// <summary>
        /// Return a new container containing the new and updated instances that should be commited to the target.
        /// </summary>
        /// <param name="pageSize">The page size that should be used while constructing the new container.</param>
        /// <returns>A container holding the new and updated instances that should be committed to the target.</returns>
        public PageableContainer<IECInstance> CreateNewOrUpdatedContainer(int pageSize)
        {
            return CreateContainer(NewOrUpdated, NewOrUpdatedCount, pageSize);
        }

        /// <summary>
        /// Return a new container containing the deleted instances that should be commited to the target.
        /// </summary>
        /// <param name="pageSize">The page size that should be used while constructing the new container.</param>
        /// <returns>A container holding the deleted instances that should be committed to the target.</returns>
        public PageableContainer<IECInstance> CreateDeletedContainer(int pageSize)
        {
            return CreateContainer(Deleted, DeletedCount, pageSize);
        }
       
        /// <summary>
        /// Return a new container containing the removed backed instances that should be commited to the target.
        /// </summary>
        /// <param name="pageSize">The page size that should be used while constructing the new container.</param>
        /// <returns>A container holding the removed backed instances that should be committed to the target.</returns>
        public PageableContainer<IECInstance> CreateRemovedBackedFilesContainer(int pageSize)
        {
            return CreateContainer(RemovedBackedFiles, RemovedBackedFilesCount, pageSize);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Return a new container using a data suplier and total count.
        /// </summary>
        /// <param name="dataSupplier">The data suplier used to generate new elements.</param>
        /// <param name="count">The amount of elements in the container.</param>
        /// <param name="pageSize">The page size to be used while constructing the container.</param>
        /// <returns>A new container containing the data newly constructed data</returns>
        private PageableContainer<IECInstance> CreateContainer(IPageableContainerDataSupplier<IECInstance> dataSupplier, int count, int pageSize)
        {
            // A null supplier returns null before the connection is checked. So a missing
            // connection only matters when there is actually data to write.
            CheckIfDisposed();

            if (null == dataSupplier)
                return null;

            // If the throwing policy does not throw, execution continues and the container is
            // built with a null connection.
            if (null == this._targetConnection)
                ThrowingPolicy.Apply(new ProgrammerException(LocalizedStrings.TargetRepositoryConnectionIsNotProvided));

            return new PageableContainer<IECInstance>(this._targetConnection, count, pageSize, dataSupplier);
        }

        /// <summary>
        /// Check if object has been disposed.
        /// </summary>
        private void CheckIfDisposed()
        {
            if (this._disposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        #endregion Private Methods
    }
}
