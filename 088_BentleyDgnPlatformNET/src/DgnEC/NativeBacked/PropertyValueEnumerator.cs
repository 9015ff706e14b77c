/*
 * Adapts an enumerator over BasePropertyValue items to IEnumerator<IECPropertyValue>, so the value
 * containers can hand out their element lists. MoveNext, Current and Reset forward to the wrapped
 * enumerator.
 */
namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
	{
	using System;
    using System.Collections.Generic;
    using System.Collections;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECObjects.Expressions;
	using Bentley.ECObjects.Units;
	using Bentley.Collections;
	using Bentley.ECObjects.XML;
	

    using Bentley.DgnPlatformNET;
    using Bentley.DgnPlatformNET.Elements;
    using System.Runtime.InteropServices;

    class PropertyValueEnumerator : IEnumerator<IECPropertyValue>
		{
		System.Collections.Generic.IEnumerator<BasePropertyValue> m_IPropertyEnumerator;

		public PropertyValueEnumerator( System.Collections.Generic.IEnumerator<BasePropertyValue> iPropertyEnumerator )
			{
			m_IPropertyEnumerator = iPropertyEnumerator;
			}



		public virtual IECPropertyValue Current
			{ 
			get { return m_IPropertyEnumerator.Current; }
			}

        /// <summary>
        /// The non-generic Current returns the same object as the typed one.
        /// </summary>
        object System.Collections.IEnumerator.Current
            {
            get { return this.Current; }
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
			{
            return m_IPropertyEnumerator.MoveNext( );
			}

		public virtual void Reset()
			{
			m_IPropertyEnumerator.Reset( );
			}
		/// <summary>
		/// Dispose has nothing of its own to release and does not forward to the wrapped
		/// enumerator.
		/// </summary>
		protected virtual void Dispose( [MarshalAs(UnmanagedType.I1)] bool disposing )
		    {
		    }
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
		}
	}
