using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.Serialization;


namespace Bentley.ECSystem.ServiceModel
{
    /// <summary>
    /// WCF client for a server-side pageable container. Every call goes through the contract
    /// channel, and communication failures are rethrown as EnvironmentalException after
    /// ThrowingPolicy is applied.
    /// </summary>
    [DebuggerStepThrough]
    public class PageableContainerServiceWCFClient : ClientBase<IPageableContainerServiceContract>
    {
        /// <summary>
        /// This is set only by Attach. Calls that open a RepositoryConnectionContext use it, so
        /// Attach has to come before them.
        /// </summary>
        private RepositoryConnection connection;

        public PageableContainerServiceWCFClient() { }

        public PageableContainerServiceWCFClient(string endpointConfigurationName)
            : base(endpointConfigurationName) { }

        public PageableContainerServiceWCFClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress) { }

        public PageableContainerServiceWCFClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress) { }

        public PageableContainerServiceWCFClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) { }

        /// <summary>
        /// Both steps change the ChannelFactory endpoint, so they must run before
        /// base.CreateChannel opens a channel from it. Every call to this method adds another
        /// LocalizationBehaviorAttribute to the same endpoint.
        /// </summary>
        protected override IPageableContainerServiceContract CreateChannel()
        {
            // Get the DynamicTypeSurrogateProvider instance to be used when serializing and deserializing all operation parameters
            DynamicTypeSurrogate.SetSurrogateOnAllOperations(ChannelFactory.Endpoint.Contract);
            // Add the Client endpoint behavior that will propagate the desired UICulture on the outgoing messages
            ChannelFactory.Endpoint.Behaviors.Add(new LocalizationBehaviorAttribute());
            return base.CreateChannel();
        }

        /// <summary>
        /// The connection is stored locally and is not sent to the server. Only the session and
        /// container ID go over the channel. A new connection passed here replaces the one used by
        /// later element and dataset calls.
        /// </summary>
        public void Attach(ECSession session, RepositoryConnection connection, string containerID)
        {
            this.connection = connection;
            this.Channel.Attach(session, containerID);
        }

        public object GetElement(int elementIndex)
        {
            // The connection context is entered only around calls that return element data. The
            // navigation and count calls below do not use it. Disposing it when the using block
            // ends restores the earlier context, even if the call throws.
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    return this.Channel.GetElement(elementIndex);
                }
                catch (CommunicationException e)
                {
                    // Only CommunicationException is translated. Other exceptions, including
                    // timeouts not derived from it, pass through unchanged.
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

        public IEnumerable ElementsInCurrentPage()
        {
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    // The enumerable is returned from inside the using block, so the connection
                    // context is already gone by the time the caller enumerates it.
                    return this.Channel.ElementsInCurrentPage();
                }
                catch (CommunicationException e)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

        public IEnumerable ElementsInAllPages()
        {
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    return this.Channel.ElementsInAllPages();
                }
                catch (CommunicationException e)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

        /// <summary>
        /// Page navigation changes only the page cursor held on the server. The next
        /// ElementsInCurrentPage or GetPageAsDataSet call reflects the change.
        /// </summary>
        public void FirstPage()
        {
            try
            {
                this.Channel.FirstPage();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        public void LastPage()
        {
            try
            {
                this.Channel.LastPage();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        public void NextPage()
        {
            try
            {
                this.Channel.NextPage();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        public void PreviousPage()
        {
            try
            {
                this.Channel.PreviousPage();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        /// <summary>
        /// The index is passed to the server without checks. Its range and base are decided by the
        /// server.
        /// </summary>
        public void GotoPage(int index)
        {
            try
            {
                this.Channel.GotoPage(index);
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        /// <summary>
        /// The server decides the relation between Count, PageSize and PageCount. For example, 25
        /// elements with a page size of 10 would normally give 3 pages.
        /// </summary>
        public int Count()
        {
            try
            {
                return this.Channel.Count();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        public int CurrentPage()
        {
            try
            {
                return this.Channel.CurrentPage();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        public int PageCount()
        {
            try
            {
                return this.Channel.PageCount();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        public int PageSize()
        {
            try
            {
                return this.Channel.PageSize();
            }
            catch (CommunicationException e)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
            }
        }

        /// <summary>
        /// Returns a dataset whose table structure is identical to 
        /// that of the DataTable interface.  
        /// The difference between this method and 
        /// <see cref="Bentley.ECSystem.Repository.CollectionPager.GetPageAsDataSet"/>
        /// is that this returns all elements that are in the current search filter 
        /// (not just for the current page).
        /// </summary>
        public DataSet GetAllAsDataSet()
        {
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    return this.Channel.GetAllAsDataSet();
                }
                catch (CommunicationException e)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

        /// <summary>
        /// Returns a dataset whose table structure is identical to 
        /// that of the DataTable interface. 
        /// The difference between this method and 
        /// <see cref="Bentley.ECSystem.Repository.CollectionPager.GetAllAsDataSet"/>
        /// is that this returns a single page of the filtered element collection.
        /// This makes it useful for GUI applications that present paged data to the user.
        /// </summary>
        public DataSet GetPageAsDataSet()
        {
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    return this.Channel.GetPageAsDataSet();
                }
                catch (CommunicationException e)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

        /// <summary>
        /// Returns a dataset whose table structure is identical to 
        /// that of the DataTable interface.  
        /// The difference between this method and 
        /// <see cref="Bentley.ECSystem.Repository.CollectionPager.GetPageAsDataSet"/>
        /// is that this returns all elements that are in the current search filter 
        /// (not just for the current page).
        /// </summary>
        public DataSet GetAllAsFormattedValuesDataSet()
        {
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    // The formatted-values operations are on a separate contract. A channel that
                    // doesn't implement it makes this method return null rather than throw, so
                    // callers must handle null.
                    IPageableContainerServiceFormattedValuesContract channel =
                        this.Channel as IPageableContainerServiceFormattedValuesContract;
                    if (channel != null)
                    {
                        return channel.GetAllAsFormattedValuesDataSet();
                    }
                    return null;
                }
                catch (CommunicationException e)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

        /// <summary>
        /// Returns a dataset whose table structure is identical to 
        /// that of the DataTable interface. 
        /// The difference between this method and 
        /// <see cref="Bentley.ECSystem.Repository.CollectionPager.GetAllAsDataSet"/>
        /// is that this returns a single page of the filtered element collection.
        /// This makes it useful for GUI applications that present paged data to the user.
        /// </summary>
        public DataSet GetPageAsFormattedValuesDataSet()
        {
            using (new RepositoryConnectionContext(this.connection))
            {
                try
                {
                    // As in GetAllAsFormattedValuesDataSet, null here means the channel doesn't
                    // support formatted values. It does not mean the page is empty.
                    IPageableContainerServiceFormattedValuesContract channel =
                        this.Channel as IPageableContainerServiceFormattedValuesContract;
                    if (channel != null)
                    {
                        return channel.GetPageAsFormattedValuesDataSet();
                    }
                    return null;
                }
                catch (CommunicationException e)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException(e.Message, e));
                }
            }
        }

    }
}
