using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    public partial class StandaloneECDInstance
        {
        /// <summary>
        /// Creates an instance of the class with all values null, laid out by the class's (cached) ClassLayout.
        /// </summary>
        public StandaloneECDInstance (IECClass ecClass) : base (ecClass, null)
            {
            m_buffer = new ECDMemoryBuffer (this);
            }

        /// <summary>
        /// Copies the values, struct array members and per-property flags of the source into the target,
        /// which must be of the same class.
        /// </summary>
        public static void CopyInstanceData (StandaloneECDInstance target, IMemoryBasedECDInstance source)
            {
            if (null == target || null == source)
                throw new ArgumentNullException (null == target ? "target" : "source");

            target.m_buffer.CopyFrom (source.MemoryBuffer);
            byte[] flags = source.Instance.PerPropertyFlags.DataBuffer;
            if (null != flags)
                Array.Copy (flags, target.PerPropertyFlags.DataBuffer, flags.Length);
            }
        }
    }
