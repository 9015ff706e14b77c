/*
 * Holds the string and number keys that tie the plugin together. They cover the plugin id compared
 * against each connection, the schema's class, property and relationship names used to build
 * queries, the content group names, field accessors and localization keys used for display, and
 * the schema's name and version.
 */
using System;

namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// MyComputerConstants
    /// </summary>
    static internal class MyComputerConstants 
        {
        /// <summary>
        /// GetView and GetContents compare the connection's plugin id with this value and do
        /// nothing for connections of other plugins.
        /// </summary>
        internal const string ECPLUGINID = "Bentley.MyComputerECPlugin";
        internal const string ASSEMBLY_NAME = "Bentley.MyComputerECPlugin.dll";
        //File System Schema support document class
        internal const string DOCUMENT_CLASS = "Document";
        internal const string DOCUMENT_CLASS_PROP_NAME = "Name";
        internal const string DOCUMENT_CLASS_PROP_TYPE = "Type";
        internal const string DOCUMENT_CLASS_PROP_SIZE = "Size";
        internal const string DOCUMENT_CLASS_PROP_DATEMODIFIED = "DateModified";
        //File System Schema support directory class
        internal const string DIRECTORY_CLASS = "Directory";
        /// <summary>
        /// Directory and Document property names are the same strings, which lets the folder list
        /// read both kinds of row with the directory names.
        /// </summary>
        internal const string DIRECTORY_CLASS_PROP_NAME = "Name";
        internal const string DIRECTORY_CLASS_PROP_TYPE = "Type";
        internal const string DIRECTORY_CLASS_PROP_SIZE = "Size";
        internal const string DIRECTORY_CLASS_PROP_ISDRIVE = "IsDrive";
        internal const string DIRECTORY_CLASS_PROP_DATEMODIFIED = "DateModified";
        internal const string DIRECTORY_CLASS_PROP_HASSUBFOLDERS = "HasSubFolders";
        //File System Schema support relationship class
        internal const string DIRECTORY_PARENT_CLASS = "DirectoryParent";
        internal const string DOCUMENT_PARENT_CLASS = "DocumentParent";

        internal const string TYPE = "Node Type";
        internal const string SIZE = "Node Size";
        internal const string DATE = "Node Date";
        internal const string ISDRIVE = "Is Drive or Not";
        //ECSchema, DesignItem, ECClass attribute name
        internal const string SCHEMA = "Schema";
        internal const string InstanceID = "ECInstanceID";
        //For internationlization.
        internal const string LSID_PROVIDERDISPLAYNAME = "ProviderDisplayName";

        internal const string IMAGE_TYPE = "MyComputerImageIcon";
        internal const string IMAGE_CLASS_TYPE = "MyComputerImageClassIcon";
        internal const string EMBEDDEDIMAGE_TYPE = "MyComputerEmbeddedImage";
        /// <summary>
        /// The view provider and the mapper write these group names as literals, so those literals
        /// must stay equal to these constants for the mapper to recognise the folder group.
        /// </summary>
        internal const string CONTENTGROUP_NAME_PREFIX = "Bentley.MyComputerECPlugin://";
        internal const string CONTENTGROUP_FOLDER = "Bentley.MyComputerECPlugin://Folder";
        internal const string CONTENTGROUP_FILE = "Bentley.MyComputerECPlugin://File";
        internal const string FIELDLABEL_NAME = "FieldLabel_Name";
        internal const string FIELDLABEL_TYPE = "FieldLabel_Type";
        internal const string FIELDLABEL_SIZE = "FieldLabel_Size";
        internal const string FIELDLABEL_DATEMODIFIED = "FieldLabel_DateModified";
        /// <summary>
        /// Compared with an instance's Type value, so that folders get an empty size cell.
        /// </summary>
        internal const string SYSTEM_TYPE_FOLDER = "File Folder";
        /// <summary>
        /// Accessor keys answered directly by MyCompContentElement.GetPropertyValue from the
        /// navigation node, not read as schema properties.
        /// </summary>
        internal const string FIELD_ACCESSOR_NODE = "MyComputerAccessorNode";
        internal const string FIELD_ACCESSOR_IMAGE = "MyComputerAccessorImage";
        //File System Type
        internal const string FILE_SYSTEM_DOCUMENT = "Document";        
        internal const string FILE_SYSTEM_DRIVE = "Drive";
        internal const string FILE_SYSTEM_DIRECTORY = "Directory";
        /// <summary>
        /// operation name
        /// </summary>
        internal const string OPERATION_INSERT = "Insert";
        internal const string OPERATION_UPDATE = "Update";
        internal const string OPERATION_DELETE = "Delete";
        /// <summary>
        /// Bentley_MyComputer schema constants for storing in database
        /// </summary>
        internal const int SCHEMA_FILE_COUNT = 1;
        internal const string SCHEMA_NAME = "Bentley_MyComputer";
        /// <summary>
        /// Full name used to look up the schema. It joins SCHEMA_NAME with major and minor as
        /// two-digit parts, so 1 and 0 give 01.00.
        /// </summary>
        internal const string SCHEMA_FULL_NAME = "Bentley_MyComputer.01.00";
        internal const int SCHEMA_MAJOR = 1;
        internal const int SCHEMA_MINOR = 0;        
        /// <summary>
        /// ExtendedType
        /// </summary>
        internal const string EXTENDEDTYPE_CLASSNAME = "ExtendType";
        }
    }
