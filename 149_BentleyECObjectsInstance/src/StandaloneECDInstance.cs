/*
 * A self-contained ECDInstance whose property values live in its own ECDMemoryBuffer. It hands
 * that buffer out both as the value container the base class reads and writes through and as the
 * MemoryBuffer of IMemoryBasedECDInstance. CreateClone builds a new instance of the same class and
 * copies the data across, and Clone then gives that copy the source's InstanceId.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.Logging;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Instance
    {
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DefaultMember ("Item")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public partial class StandaloneECDInstance : ECDInstance, IMemoryBasedECDInstance
        {       
        private ECDMemoryBuffer                             m_buffer;

        protected override internal IECDValueContainer ECDValueContainer
            {
            get { return m_buffer; }
            }

        public void ClearValues ()
            {
            m_buffer.ClearData();
            // Per-property flags are cleared along with the data, so no stale flags outlive the
            // values they described.
            PerPropertyFlags.ClearAllFlags ();
            } 

        public override object Clone ()
            {
            ECDInstance newInstance = StandaloneECDInstance.CreateClone(this);
            newInstance.InstanceId = this.InstanceId;
            return newInstance;
            }

         public virtual ECDMemoryBuffer MemoryBuffer { get{ return m_buffer; } }
         public virtual ECDInstance Instance {get { return this; }}

         public static ECDInstance CreateClone (IMemoryBasedECDInstance memoryInstance)
            {
            StandaloneECDInstance newInstance = new StandaloneECDInstance (memoryInstance.Instance.ClassDefinition);
            CopyInstanceData (newInstance, memoryInstance);

            return newInstance;
            }
        }
    }
