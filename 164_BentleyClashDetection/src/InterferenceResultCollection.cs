/*
 * Provides a list of interference results that passes every list operation through to an inner
 * list, which is either shared with the caller or a deep copy, and reads and writes its items as
 * XML EC instances. Reading goes from ReadFromStream, which opens an XmlReader, through ReadXml,
 * which optionally clears the list and turns an XmlException into an error status, to
 * ReadXmlUnprotected, which turns each consecutive Interference element into a result bound to the
 * given model. Reading and writing both ask the host at every thousandth item whether to go on,
 * and throw InsufficientMemoryException when told to stop. A sealed read-only subclass refuses the
 * mutating members and caches its items' EC instances, and the grouping classes build child groups
 * under a parent group.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;

using Bentley.Interop.MicroStationDGN;
using Bentley.Ustn;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.ClashDetection
{
    public partial class InterferenceResultCollection :  IList<InterferenceResult>
    {
        /// <summary>
        /// Reads consecutive Interference elements from the reader's current position and stops at
        /// the first other node or at end of file. It returns Success whenever it returns, and an
        /// XmlException from parsing is left for ReadXml to catch.
        /// </summary>
        static private BentleyStatus ReadXmlUnprotected(ICollection<InterferenceResult> collection, XmlReader reader, DgnModelRef model)
        {

            // A reader in this state has not read any node yet, so it is advanced once before the
            // declaration check and the element loop.
            if (reader.NodeType.Equals(XmlNodeType.None))
            {
                // this is the initial state of the reader and has not been read yet
                reader.Read();
            }

            ////Begin for Clash Angle Reporting

            if (reader.NodeType.Equals(XmlNodeType.XmlDeclaration))
                reader.Read();
            ////End for Clash Angle Reporting

            IECInstance instance;
            String xmlPart;
            // Holds only the items added by this call, so a cancel removes those and leaves any
            // earlier items in place.
            List<InterferenceResult> readItems = new List<InterferenceResult>();
            // The EC schema reader is created once and reused for every element in this call.
            ECInstanceXmlReader ecInstanceReader = new ECInstanceXmlReader(InterferenceSchemaHelper.GetECSchema());
            // A reader already at end of file adds nothing and still returns Success.
            if (ReadState.EndOfFile != reader.ReadState)
            {
                do
                {
                    // IsStartElement first skips whitespace and comments to reach content, so
                    // formatting between elements does not end the loop.
                    if (reader.IsStartElement("Interference"))
                    {
                        int count = collection.Count;
                        // The test uses the whole collection's count, including items kept when it
                        // was not cleared. With 1500 items already present, the first prompt comes
                        // when the count reaches 2000, that is, after 500 new items. A count of 0
                        // never prompts.
                        if (0 == count % 1000)
                        {
                            if (count > 0)
                            {
                                // If the user stops, only the items read in this call are removed,
                                // so items kept when clearCollection was false remain, and
                                // the read ends by throwing InsufficientMemoryException, not by
                                // returning a status.
                                if (!MicroStationDLLWrapper.ContinueProcessing(1))
                                {
                                    foreach (InterferenceResult readItem in readItems)
                                    {
                                        collection.Remove(readItem);
                                    }
                                    throw new InsufficientMemoryException();
                                }
                            }
                        }


                        // ReadOuterXml consumes the whole element and leaves the reader on the
                        // next node, which is why the loop never calls Read itself.
                        xmlPart = reader.ReadOuterXml();
                        instance = ecInstanceReader.Deserialize(xmlPart);

                        // Every result read in this call is bound to the same model passed in by
                        // the caller.
                        InterferenceResult newItem = new InterferenceResult(instance, model);
                        collection.Add(newItem);
                        readItems.Add(newItem);
                    }
                    else
                    {
                        // Any node that is not an Interference start element ends the read,
                        // including the end tag of an enclosing element.
                        break;
                    }
                }
                while (ReadState.EndOfFile != reader.ReadState);
            }

            return BentleyStatus.Success;
        }

        /// <summary>
        /// Serializes each result's EC instance in enumeration order and writes no enclosing
        /// element of its own. The stop prompt comes before items 1000, 2000 and so on, and items
        /// already written stay in the writer when the exception is thrown.
        /// </summary>
        internal static void WriteXml(ICollection<InterferenceResult> collection, XmlWriter writer)
        {
            ECInstanceXmlWriter ecInstanceWriter = new ECInstanceXmlWriter();
            int num = 0;
            foreach (InterferenceResult result in collection)
            {
                int count = num;
                if (0 == count % 1000)
                {
                    if (count > 0)
                    {
                        if (!MicroStationDLLWrapper.ContinueProcessing(1))
                        {
                            throw new InsufficientMemoryException();
                        }
                    }
                }

                ecInstanceWriter.Serialize(writer, result.GetECInstance());
                ++num;
            }
        }

        /// <summary>
        /// Clearing happens before parsing, so a malformed document can leave the collection empty
        /// or holding only the items read before the bad element. Only XmlException becomes an
        /// Error status, and the cancel exception still propagates.
        /// </summary>
        internal static BentleyStatus ReadXml(ICollection<InterferenceResult> collection, XmlReader reader, DgnModelRef model, bool clearCollection)
        {
            if (clearCollection)
            {
                collection.Clear();
            }
            try
            {
                return ReadXmlUnprotected(collection, reader, model);
            }
            catch(XmlException)
            {
                return BentleyStatus.Error;
            }
        }

        /// <summary>
        /// Compares against the inner list rather than this wrapper, by passing it to the static
        /// overload.
        /// </summary>
        public InterferenceResultCollection GenerateDiff(ICollection<InterferenceResult> other, String thisName, String otherName, bool compareStatus)
        {
            return GenerateDiff(m_base, thisName, other, otherName, compareStatus);
        }

        /// <summary>
        /// Virtual so that the read-only subclass can refuse it, since reading adds to the inner
        /// list directly and not through Add.
        /// </summary>
        public virtual BentleyStatus ReadFromStream(Stream stream, DgnModelRef model, bool clearCollection)
        {
            return ReadFromStream(m_base, stream, model, clearCollection);
        }
        
        internal static BentleyStatus ReadFromStream(ICollection<InterferenceResult> collection, Stream stream, DgnModelRef model, bool clearCollection)
        {
            // The reader is closed after ReadXml returns, whatever status comes back.
            XmlReader reader = Utility.CreateXmlReader(stream, false);
            BentleyStatus status = ReadXml(collection, reader, model, clearCollection);
            reader.Close();
            return status;
        }

        /// <summary>
        /// Starts as an empty list and is replaced by the copying constructor.
        /// </summary>
        IList<InterferenceResult> m_base = new List<InterferenceResult>();

        public InterferenceResultCollection()
        {
        }

        /// <summary>
        /// When the source is itself an InterferenceResultCollection, its inner list is taken
        /// instead, so wrappers never nest. Without a deep copy the list is shared, and changes
        /// made through either object show in both. That is why a read-only source is allowed only
        /// when copying.
        /// </summary>
        public InterferenceResultCollection(IList<InterferenceResult> collection, bool makeDeepCopy)
        {
            if (null == collection)
            {
                throw new ArgumentNullException("base collection cannot be null");
            }
            if (!makeDeepCopy && collection.IsReadOnly)
            {
                throw new ArgumentException("base collection cannot be read only if not copying, use ReadOnlyInterferenceResultCollection instead");
            }
            InterferenceResultCollection asIRC = collection as InterferenceResultCollection;
            if (null != asIRC)
            {
                collection = asIRC.m_base;
            }
            if (false == makeDeepCopy)
            {
                m_base = collection;
            }
            else
            {
                // its a deep copy, so copy every object and make a new base
                m_base = new List<InterferenceResult>(collection.Count);
                foreach (InterferenceResult result in collection)
                {
                    // Each result is cloned, so the new collection shares no result objects with
                    // the source.
                    m_base.Add(result.Clone());
                }
            }
        }

        #region IList<InterferenceResult> Members

        /// <summary>
        /// Each member in these regions passes through to the inner list. They are virtual so the
        /// read-only subclass can throw instead.
        /// </summary>
        public virtual void Add(InterferenceResult result)
        {
            m_base.Add(result);
        }

        public virtual void Clear()
        {
            m_base.Clear();
        }

        public virtual bool Contains(InterferenceResult result)
        {
            return m_base.Contains(result);
        }

        public virtual void CopyTo(InterferenceResult[] arrayData, int arrayIndex)
        {
            m_base.CopyTo(arrayData, arrayIndex);
        }

        public virtual bool Remove(InterferenceResult result)
        {
            return m_base.Remove(result);
        }

        public virtual int Count
        {
            get
            {
                return m_base.Count;
            }
        }
        /// <summary>
        /// Reports whether the inner list is read-only, not this wrapper, so a shared writable list
        /// reports false.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return m_base.IsReadOnly;
            }
        }
        #endregion

        public virtual IEnumerator<InterferenceResult> GetEnumerator()
        {
            return m_base.GetEnumerator();
        }

        /// <summary>
        /// The explicit non-generic GetEnumerator below goes through this virtual method, so an
        /// override here covers both enumeration paths.
        /// </summary>
        public virtual System.Collections.IEnumerator GetObjectEnumerator()
        {
            return m_base.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetObjectEnumerator();
        }

        #region IList<InterferenceResult> Members

        public virtual InterferenceResult this[int index] 
        {
            get 
            {
                return m_base[index];
            }
            set
            {
                m_base[index] = value;
            }
        }

        public virtual void Insert(int index, InterferenceResult item)
        {
            m_base.Insert(index, item);
        }
        
        public virtual void RemoveAt(int index)
        {
            m_base.RemoveAt(index);
        }

        #endregion

        #region IList<InterferenceResult> Members

        public virtual int IndexOf(InterferenceResult item)
        {
            return m_base.IndexOf(item);
        }

        #endregion
    }

    /// <summary>
    /// Because the one-argument constructor does not copy, passing it a list that is already
    /// read-only, including another instance of this class, makes the base constructor throw
    /// ArgumentException. Use makeDeepCopy true in that case.
    /// </summary>
    public sealed class ReadOnlyInterferenceResultCollection : InterferenceResultCollection, IList<InterferenceResult>
    {
        /// <summary>
        /// Stays null until GetECInstances first builds it.
        /// </summary>
        private IList<IECInstance> m_ecInstances;

        public ReadOnlyInterferenceResultCollection(IList<InterferenceResult> @base, bool makeDeepCopy) : base(@base, makeDeepCopy)
        {
            m_ecInstances = null;
        }

        public ReadOnlyInterferenceResultCollection(IList<InterferenceResult> @base) : base(@base, false)
        {
            m_ecInstances = null;
        }
        
        /// <summary>
        /// Blocks the instance method only. The static overload can still fill any ICollection it
        /// is given.
        /// </summary>
        public override BentleyStatus ReadFromStream(Stream stream, DgnModelRef model, bool clearCollection)
        {
            throw new NotSupportedException();
        }


        #region IList<InterferenceResult> Members

        public override void Add(InterferenceResult result)
        {
            throw new NotSupportedException();
        }

        public override void Clear()
        {
            throw new NotSupportedException();
        }

        public override bool Remove(InterferenceResult result)
        {
            throw new NotSupportedException();
        }

        #region IList<InterferenceResult> Members

        public override void Insert(int index, InterferenceResult item)
        {
            throw new NotSupportedException();
        }

        public override void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the setter is overridden, so reading by index still comes from the base getter.
        /// </summary>
        public override InterferenceResult this[int index]
        {
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Builds the list once and returns the same cached list on later calls. Changes made
        /// afterwards to a shared inner list through another wrapper are not reflected in it.
        /// </summary>
        public IList<IECInstance> GetECInstances()
        {
            IList < IECInstance > ecInstances = m_ecInstances;
            if (null != ecInstances)
            {
                return ecInstances;
            }

            m_ecInstances = new List<IECInstance>(Count);
            foreach (InterferenceResult result in this)
            {
                m_ecInstances.Add(result.GetECInstance());
            }
            return m_ecInstances;
        }
    }
    
    /// <summary>
    /// Leaves both grouping operations abstract for subclasses to define.
    /// </summary>
    public abstract class GroupProviderBase : IInterferenceGroupProvider
    {
        #region IInterferenceGroupProvider Members

        public abstract bool GroupResult(ref InterferenceResultGroup childGroup, InterferenceResultGroup parentGroup, InterferenceResult result);
        public abstract bool GroupAllResults(InterferenceResultGroup parentGroup);
        #endregion
    }

    public class EmptyGroupProvider : GroupProviderBase
    {
        /// <summary>
        /// Ignores the result and always makes a new child of the parent, named with a default name
        /// unique among that parent's children. It always returns true.
        /// </summary>
        public override bool GroupResult(ref InterferenceResultGroup childGroup, InterferenceResultGroup parentGroup, InterferenceResult result)
        {
            childGroup = parentGroup.CreateChildGroup();
            childGroup.SetName(InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup(parentGroup));
            return true;
        }

        public override bool GroupAllResults(InterferenceResultGroup parentGroup)
        {
            InterferenceResultGroup childGroup = null;
            // Passes a null result, so grouping all results adds one empty child group under the
            // parent.
            return this.GroupResult(ref childGroup, parentGroup, null);
        }
    }

    public sealed class CommonElementGroupingStrategy : IInterferenceGroupingStrategy 
    {
        InterferenceGroupingOptions m_groupingOptions;
        public CommonElementGroupingStrategy(InterferenceGroupingOptions groupingOptions)
        {
            m_groupingOptions = groupingOptions;
        }

        /// <summary>
        /// Creates a new provider from the stored options on each call and groups everything under
        /// the view's root, returning the provider's result.
        /// </summary>
        public bool UpdateView(InterferenceResultView view)
        {
            CommonElementGroupProvider provider = new CommonElementGroupProvider(m_groupingOptions);
            return provider.GroupAllResults(view.Root);
        }
    }
}
