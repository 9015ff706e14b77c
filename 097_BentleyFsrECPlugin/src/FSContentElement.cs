/*
 * Wraps a navigation node and a file-system type description so a version entry can be shown as
 * one row of content. Callers read values through GetPropertyValue by accessor name; the dataset
 * mapper calls it once per field display info, so each column's property accessor picks which
 * wrapped value fills that cell.
 */
#region Using


using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;

using Microsoft.Win32;

#endregion Using

namespace Bentley.FsrECPlugin
{
	internal class FSContentElement
	{
        NavNode	    m_navNode;
        string      m_fileSystemType;

        #region Constructors
        internal FSContentElement (NavNode navNode, string fileSystemType)
		    {
            m_navNode = navNode;
            m_fileSystemType = fileSystemType;
            }
		#endregion Constructors
        internal NavNode Node { get { return m_navNode; } }
        internal string FileSystemType { get { return m_fileSystemType; } }

        /// <summary>
        /// Gets a property value from this element by accessor name.
        /// </summary>
        /// <param name="propertyAccessor">The property accessor name.</param>
        /// <returns></returns>
        internal object GetPropertyValue (string propertyAccessor)
            {
            // Accessor names are matched exactly and case-sensitively; any name not listed falls
            // through to the final return, so the cell gets null rather than an error.
            switch (propertyAccessor)
                {
                case "FSRAccessorName":
                    return Node.Label;

                case "FSRAccessorNode":
                    return Node;
 
                case "FSRAccessorType":
                    return FileSystemType;

                case "FSRAccessorImage":
                    return Node.CollapsedImageID;

                case "FSRAccessorVersionString":
                    // Both version values come from the node's extended data and default to null
                    // when the key is absent.
                    return Node.ExtendedData.GetValueAs <object> ("FSRVersionString", null);

                case "FSRAccessorVersion":
                    return Node.ExtendedData.GetValueAs <object> ("FSRVersionNumber", null);

                default:
                    break;
                }
            return null;
            }
        }
    }
