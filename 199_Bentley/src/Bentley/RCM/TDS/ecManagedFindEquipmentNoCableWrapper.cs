/*
 * Holds one DFindEquipmentNoCable dialog behind a lazily created single wrapper. ___DeleteInstance
 * disposes the wrapper, which disposes the dialog, and clears the instance so that the next
 * ___GetInstance builds a fresh one. The wrapper also converts native UTF-16 pointers to managed
 * strings.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Bentley.RCM.UI;

namespace Bentley.RCM.TDS
{
    public unsafe class ecManagedFindEquipmentNoCableWrapper : IDisposable
	{
		private static ecManagedFindEquipmentNoCableWrapper _oFindEquipmentNoCableWrapper = null;
		
		private DFindEquipmentNoCable _oDFindEquipmentNoCable;

		ecTree* _opTree;
		
		public static ecManagedFindEquipmentNoCableWrapper ___GetInstance()
		{
			if (null == _oFindEquipmentNoCableWrapper)
			{
			    _oFindEquipmentNoCableWrapper = new ecManagedFindEquipmentNoCableWrapper();
			}

			return _oFindEquipmentNoCableWrapper;
		}
		
		public static void ___DeleteInstance()
		{
			if (null != _oFindEquipmentNoCableWrapper)
			{
				_oFindEquipmentNoCableWrapper.Dispose();
				_oFindEquipmentNoCableWrapper = null;
			}	 
		}
		
		public ecManagedFindEquipmentNoCableWrapper()
		{
		}
		
        /// <summary>
        /// Dispose the components owned by the form.
        /// </summary>
		void _releaseResources()
		{   
			if (null != _oDFindEquipmentNoCable)
			   _oDFindEquipmentNoCable.Dispose();   
		}

        /// <summary>
        /// Returns null for a null pointer; otherwise it reads characters up to the first null
        /// character with Marshal.PtrToStringUni.
        /// </summary>
        public string ToString(char* str)
        {
            if (null == str)
                return null;
            else
                return Marshal.PtrToStringUni((IntPtr)str);
        }

        void _OnInitDialog()
        {
        }
		
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
		{
            // Only an explicit Dispose releases the dialog; with disposing false nothing is
            // touched.
            if (disposing == true)
            {   
					_releaseResources();
            }
		}
        

		#region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }
		#endregion
	}

}
