/*
 * Manages a single output-manager wrapper and builds an XML resource tree from entries, each given
 * as a name, a depth level and a locked flag. Each entry is placed under the most recent node of
 * the level just above it, with empty-named nodes filling any gap. ___DeleteInstance disposes the
 * wrapper and clears it so that the next ___GetInstance creates a new one.
 */
using System;
using System.Windows.Forms;

using System.Xml;

using Bentley.RCM.UI;
using Bentley.RCM.UI.OutputManager;

namespace Bentley.RCM.TDS
{
    public unsafe partial class ecManagedOutputManagerWrapper : IDisposable
	{
		private static ecManagedOutputManagerWrapper _oOutMgrCreateWrapper = null;
		DOutputManager _oManager;
		
		OpaqueBlock40H *_paDetailedDesignLocks;
		OpaqueBlock40H *_paConceptualDesignLocks;
		
		String _cProjectName;
		String _cStationID;
		String _cMetaFolderPath;
		String _cDBConnectionString;

        public static ecManagedOutputManagerWrapper ___GetInstance()
        {
            if (null == _oOutMgrCreateWrapper)
            {
                _oOutMgrCreateWrapper = new ecManagedOutputManagerWrapper();
            }

            return _oOutMgrCreateWrapper;
        }

        public static void ___DeleteInstance()
        {
            if (_oOutMgrCreateWrapper != null)
            {
                _oOutMgrCreateWrapper.Dispose();
                _oOutMgrCreateWrapper = null;
            }
        }
		
		/// <summary>
		/// Returns the new element, or null when pi_iLevel is not deeper than pi_iParentLevel, in
		/// which case nothing is added.
		/// </summary>
		XmlElement _addResTreeNode(XmlNode pi_oParentNode, int pi_iParentLevel, String pi_cName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean pi_bLocked, int pi_iLevel)
		{
			if(pi_iLevel == pi_iParentLevel+1)
			{
				XmlDocument oOwnerDoc = pi_oParentNode.OwnerDocument;
				
                XmlElement _oResNode = oOwnerDoc.CreateElement(DOutputManager.___ResourceNodeTag);
				 
				XmlAttribute _oAttr = oOwnerDoc.CreateAttribute(DOutputManager.___ResourceNameAttr);
				
				_oAttr.Value = pi_cName;
				
				_oResNode.Attributes.Append(_oAttr);
				
				pi_oParentNode.AppendChild(_oResNode);
				
				// A locked resource gets an empty child element with the locked tag rather than an
				// attribute.
				if(pi_bLocked == true)
				{
                    XmlElement _oLockedElem = oOwnerDoc.CreateElement(DOutputManager.___ResourceLockedTag);
					_oResNode.AppendChild(_oLockedElem);
				}
				
				return _oResNode;
			}
			else
			if(pi_iLevel > pi_iParentLevel + 1)
			{
				// Deeper levels descend into the parent's last child. Example: a parent at level 0
				// with no children and pi_iLevel 3 creates an empty-named node at level 1, another
				// at level 2 beneath it, then the named node at level 3.
				XmlNode _oSiblingNode = pi_oParentNode.LastChild;
				if(_oSiblingNode == null)
				{
					_oSiblingNode = _addResTreeNode(pi_oParentNode, pi_iParentLevel, "", false, pi_iParentLevel+1);
				}
                return _addResTreeNode(_oSiblingNode, pi_iParentLevel + 1, pi_cName, pi_bLocked, pi_iLevel);

			}

			return null;
		}
		

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
        {
            if (disposing == true)
            {                    
                {    
					_releaseResources();    
				}    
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
