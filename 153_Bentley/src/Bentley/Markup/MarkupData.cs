using System;

using ECObjects = Bentley.ECObjects;
using InstStore = Bentley.ECObjects.Instance;
using ECSchema = Bentley.ECObjects.Schema;
using ECObjectsXML = Bentley.ECObjects.XML;
using AecUnits = Bentley.Units;
using System.Windows.Forms;

namespace Bentley.Markup
{
/// <summary>
/// Class representing the markup properties
/// </summary>
public partial class MarkupData
{

#region Construction/private data members

private InstStore.IECInstance m_originalInstance;
private InstStore.IECInstance m_extensionInstance;
private string m_fileName;
private string m_placemarkLocationString;

/// <summary>
/// Constructor
/// </summary>
public MarkupData ()
{
    m_originalInstance = null;
    m_extensionInstance = null;
    m_fileName = null;
    m_placemarkLocationString = null;
}

/// <summary>
/// The property name decides which of the two instances holds the value. The instance is created
/// lazily on first access, so a read can also allocate.
/// </summary>
private InstStore.IECPropertyValue GetPropertyValue (string propertyName)
{
    if (MarkupECClass.IsOriginalProperty(propertyName))
    {
        InstStore.IECInstance originalInstance = GetOrCreateOriginalInstance();
        return originalInstance[propertyName];
    }

    InstStore.IECInstance extensionInstance = GetOrCreateExtensionInstance();
    return extensionInstance[propertyName];
}

private InstStore.IECInstance GetOrCreateExtensionInstance()
{
    if (null != m_extensionInstance)
        return m_extensionInstance;

    m_extensionInstance = MarkupECSchema.MarkupExtensionClass.CreateInstance ();
    return m_extensionInstance;
}

private InstStore.IECInstance GetOrCreateOriginalInstance()
{
    if (null != m_originalInstance)
        return m_originalInstance;

    m_originalInstance = MarkupECSchema.MarkupClass.CreateInstance();
    return m_originalInstance;
}

/// <summary>
/// Values are copied by access string. This assumes every property of the old class still exists in
/// the new class.
/// </summary>
private InstStore.IECInstance UpgradeExtensionInstance(InstStore.IECInstance oldInstance)
{
    // oldInstance can be null or can be a valid instance of an old schema
    ECSchema.IECClass newExtensionClass = MarkupECSchema.MarkupExtensionClass;
    
    if (null == oldInstance)
        return newExtensionClass.CreateInstance();

    // An instance that is already on the current schema is returned as is, not copied.
    if (!MarkupECSchema.IsOlderExtensionSchema(oldInstance.ClassDefinition.Schema))
        return oldInstance; // No upgrade needed - they're both the same version.

    InstStore.IECInstance newInstance = newExtensionClass.CreateInstance();

    foreach (InstStore.IECPropertyValue propVal in oldInstance)
        newInstance[propVal.AccessString].NativeValue = propVal.NativeValue;

    return newInstance;
}

internal void SetStringProperty (string propertyName, string propertyValue)
{
    InstStore.IECPropertyValue propertyVal = GetPropertyValue(propertyName);

    // EditReadOnlyProperty brackets the write so the value can be set even when the property is
    // marked read-only. An empty string on a DateTime property is stored as null, because it
    // cannot be parsed.
    using (EditReadOnlyProperty property = new EditReadOnlyProperty(propertyVal.Property))
    {
        if (string.IsNullOrEmpty(propertyValue) && ECObjects.ECObjects.DateTimeType == propertyVal.Type)
            propertyVal.SetToNull();
        else
            propertyVal.StringValue = propertyValue;
    }
}

/// <summary>
/// Returns Error when the property has no configuration, or when a constrained value is not in its
/// list. A null value skips both checks.
/// </summary>
internal BentleyStatus SetConfiguredStringProperty (string propertyName, string propertyValue)
{
    // Null is always allowed.
    if (null == propertyValue)
    {
        InstStore.IECPropertyValue prop = GetPropertyValue(propertyName);
        prop.StringValue = null;
        return BentleyStatus.Success;
    }

    // The indexer is expected to return null for a property with no configuration.
    MarkupConfigProperty config = MarkupAddin.Config[propertyName];

    if (null == config)
        return BentleyStatus.Error;

    // If the value provided isn't constrained to a value list then we just
    //  send it through.
    if (!config.IsConstrainedToValueList)
    {
        SetStringProperty(propertyName, propertyValue);
        return BentleyStatus.Success;
    }

    // The first time we find it set it and we're done; we 
    //  ignore the second instance of a matching value.
    foreach (string value in config.Values)
    {
        if (string.Equals(value, propertyValue, StringComparison.CurrentCultureIgnoreCase))
        {
            InstStore.IECPropertyValue prop = GetPropertyValue(propertyName);
            prop.StringValue = value;
            return BentleyStatus.Success;
        }
    }
    return BentleyStatus.Error;
}

internal void SetDateTimeProperty (string propertyName, ValueType /*DateTime*/ propertyValue)
{
    InstStore.IECPropertyValue propertyVal = GetPropertyValue(propertyName);

    using (EditReadOnlyProperty property = new EditReadOnlyProperty(propertyVal.Property))
    {
        if (null== propertyValue)
            propertyVal.SetToNull();
        else
            propertyVal.NativeValue = propertyValue;
    }
}

internal void SetDPoint3dProperty (string propertyName, ValueType /*DPoint3d*/ propertyValue)
{
    InstStore.IECPropertyValue propertyVal = GetPropertyValue(propertyName);

    using (EditReadOnlyProperty property = new EditReadOnlyProperty(propertyVal.Property))
    {
    if (null == propertyValue)
        propertyVal.SetToNull();
    else
        propertyVal.NativeValue = propertyValue;
    }
}

#endregion Construction/private data members

#region Public Properties
/// <summary>
/// Property containing id of markup
/// </summary>
public string Id
{
    get
    {
        // Id is read without creating the instance, so it stays null until some original property
        // has been accessed.
        InstStore.IECInstance originalInstance = m_originalInstance;
        if (null == originalInstance)
            return null;
        else
            return originalInstance.InstanceId;
    }
}

/// <summary>
/// Property containing name of markup
/// </summary>
public string Name
{
    get
    {
        return GetStringProperty("Name");
    }
    set
    {
        SetStringProperty("Name", value);
    }
}

/// <summary>
/// Property containing description of markup
/// </summary>
public string Description
{
    get
    {
        return GetStringProperty("Description");
    }
        set
    {
        // Description is cut to 512 characters before it is stored.
        if ((null != value) && (value.Length > 512))
            value = value.Substring (0, 512);
        SetStringProperty("Description", value);
    }
}

/// <summary>
/// Property containing name of reviewed model
/// </summary>

public string ReviewedModelName
{
    get
    {
        return GetStringProperty("ReviewModel");
    }
    internal set
    {
        SetStringProperty("ReviewModel",  value);
    }
}

/// <summary>
/// Property containing name of file
/// </summary>
public string FileName
{
    get
    {
        return m_fileName;
    }
}

/// <summary>
/// Property containing the name of the template cell to use
/// </summary>
public string TemplateName
{
    get
    {
        return GetStringProperty("Template");
    }
    set
    {
        SetStringProperty("Template", value);
    }
}

/// <summary>
/// Property containing current priority of markup
/// </summary>
public string Priority
{
    get
    {
        return GetStringProperty("Priority");
    }
    set
    {
        SetConfiguredStringProperty("Priority", value);
    }
}

/// <summary>
/// Property containing current status of markup
/// </summary>
public string Status
{
    get
    {
        return GetStringProperty("Status");
    }
    set
    {
        SetConfiguredStringProperty("Status", value);
    }
}

/// <summary>
/// Property containing user name of user assigned to markup
/// </summary>
public string AssignedTo
{
    get
    {
        return GetUsernameStringProperty("AssignedTo");
    }
    set
    {
        SetUsernameStringProperty("AssignedTo", value);
    }
    }

/// <summary>
/// Property containing user name of user who reviewed markup
/// </summary>
public string ReviewedBy
{
    get
    {
        return GetUsernameStringProperty("ReviewedBy");
    }
    set
    {
        SetUsernameStringProperty("ReviewedBy", value);
    }
    }

/// <summary>
/// Property containing user name of user who approved markup
/// </summary>
public string ApprovedBy
{
    get
    {
        return GetUsernameStringProperty("ApprovedBy");
    }
    set
    {
        SetUsernameStringProperty("ApprovedBy", value);
    }
    }

/// <summary>
/// Property containing user name of user who created markup
/// </summary>
public string CreatedBy
{
    get
    {
        return GetUsernameStringProperty("Creator");
    }
    set
    {
        SetUsernameStringProperty("Creator", value);
    }
}

/// <summary>
/// Property containing created date
/// </summary>
public ValueType /*DateTime*/ CreatedOn
{
    get
    {
        return GetDateTimeProperty ("CreateDate");
    }

    set
    {
        SetDateTimeProperty ("CreateDate", value );
    }
}


/// <summary>
/// Property containing location of placemark for markup
/// </summary>
public ValueType /* DPoint3d */ PlacemarkLocation
{
    get
    {
        return GetDPoint3dProperty ("PlacemarkLocation");
    }

    set
    {
        SetDPoint3dProperty ("PlacemarkLocation", value);
    }
}

/// <summary>
/// Property containing location of placemark String (derived property)
/// </summary>
public string PlacemarkLocationString
{
    get
    {
        return m_placemarkLocationString;
    }
}

/// <summary>
/// Property containing due date
/// </summary>
public ValueType /*DateTime*/ DueDate
{
    get
    {
        return GetDateTimeProperty("DueDate");
    }
    set
    {
        SetDateTimeProperty("DueDate", value);
    }
}

/// <summary>
/// Property containing NullDateTime.
/// </summary>
public static DateTime NullDateTimeValue
{
    // DateTime.MinValue is used as the "no date" marker.
    get { return DateTime.MinValue; }
}

/// <summary>
/// Property containing user1
/// </summary>
public string User1
{
    get
    {
        return GetStringProperty("User1");
    }
    set
    {
        SetConfiguredStringProperty("User1", value);
    }
}

/// <summary>
/// Property containing user2
/// </summary>
public string User2
{
    get
    {
        return GetStringProperty("User2");
    }
    set
    {
        SetConfiguredStringProperty("User2", value);
    }
}

/// <summary>
/// Property containing user3
/// </summary>
public string User3
{
    get
    {
        return GetStringProperty("User3");
    }
    set
    {
        SetConfiguredStringProperty("User3", value);
    }
}

/// <summary>
/// Property containing user4
/// </summary>
public string User4
{
    get
    {
        return GetStringProperty("User4");
    }
    set
    {
        SetConfiguredStringProperty("User4", value);
    }
}

#endregion Public Properties

#region Public Methods

/// <summary>
/// Convert null strings to the given value
/// </summary>
public void ConvertNullStrings (string value)
{
    if (null == m_fileName)
        m_fileName = value;

    // Each property is read and then written back. Because the accessors create both instances,
    // this method always leaves them allocated.
    foreach (ECSchema.IECProperty property in GetOrCreateOriginalInstance().ClassDefinition)
    {
        if (null == GetStringProperty(property.Name))
            SetStringProperty(property.Name, value);
    }

    foreach (ECSchema.IECProperty property in GetOrCreateExtensionInstance().ClassDefinition)
    {
        if (null == GetStringProperty(property.Name))
            SetStringProperty (property.Name, value);
    }
}

/// <summary>
/// Returns the action that will be performed when save is clicked
/// If the MarkupData is empty, we will return the default action
/// </summary>
public string GetActionName ()
{
    // The result is named after a single action only when exactly one field is non-null. Zero or
    // several non-null fields give Generic. The order of the checks matters only when exactly one
    // field is set.
    int cnt = 0;
    MarkupAddin.EditActionType eResultAction = MarkupAddin.EditActionType.NoChange; 
    
    if (null != this.Name)
    {
        eResultAction = MarkupAddin.EditActionType.Title;
        cnt++;
    }
    if (null != this.Description)
    {
        eResultAction = MarkupAddin.EditActionType.Description;
        cnt++;
    }
    if (null != this.Priority)
    {
        eResultAction = MarkupAddin.EditActionType.PriorityChange;
        cnt++;
    }
    if (null != this.Status)
    {
        eResultAction = MarkupAddin.EditActionType.StatusChange;
        cnt++;
    }
    if (null != this.AssignedTo)
    {
        eResultAction= MarkupAddin.EditActionType.Assign;
        cnt++;
    }
    if (null != this.ApprovedBy)
    {
        eResultAction= MarkupAddin.EditActionType.Approve;
        cnt++;
    }
    if (null != this.TemplateName)
    {
        eResultAction= MarkupAddin.EditActionType.Template;
        cnt++;
    }
    if (null != this.DueDate)
    {
        eResultAction= MarkupAddin.EditActionType.DueDate;
        cnt++;
    }
    if (null != this.ReviewedBy)
    {
        eResultAction = MarkupAddin.EditActionType.Review;
        cnt++;
    }
    if (null != this.User1)
    {
        eResultAction = MarkupAddin.EditActionType.User1;
        cnt++;
    }
    if (null != this.User2)
    {
        eResultAction = MarkupAddin.EditActionType.User2;
        cnt++;
    }
    if (null != this.User3)
    {
        eResultAction = MarkupAddin.EditActionType.User3;
        cnt++;
    }
    if (null != this.User4)
    {
        eResultAction = MarkupAddin.EditActionType.User3;
        cnt++;
    }

    if (cnt != 1)
    {
        eResultAction = MarkupAddin.EditActionType.Generic;
    }
    return MarkupAddin.GetCommandName ((int) eResultAction);
}
#endregion Public Methods

}

/// <summary>
/// A specialized string representing an expression
/// </summary>

public sealed class ExpressionInfo
	{
	#region Construction and private members

	private string m_name;
	private string m_label;
	internal ExpressionInfo (string name, string label)
		{
		m_name = name;
		m_label = label;
		}

	/// <summary>
	/// The parameterless form builds a menu separator: it has no name and its label is "-".
	/// </summary>
	internal ExpressionInfo ()
		{
		m_name = null;
		m_label = seperator;
		}
	#endregion Construction and private members

	#region Public Properties

	/// <summary>
	/// Return the name of the expression
	/// </summary>
	
	public string Name
		{
		get
			{
			return (string.IsNullOrEmpty (m_name)) ? string.Empty : m_name;
			}
		}

	/// <summary>
	///  The label to show in a menu (and possibly a tooltip)
	/// </summary>
	
	public string Label
		{
		get
			{
			// Label falls back to the raw name, which can be null, while Name maps null to empty.
			return (string.IsNullOrEmpty (m_label)) ? m_name : m_label;
			}
		}

	public bool IsSeperator
		{
		get
			{
			// Both conditions are required, so a real expression labelled "-" that also has a name
			// is not a separator.
			return (string.Equals (seperator, m_label) && string.IsNullOrEmpty (m_name)) ? true : false;
			}
		}
	#endregion Public Properties

	#region Public methods
	/// <summary>
	/// Override ToString
	/// </summary>
	/// <returns></returns>

	public sealed override string ToString ()
		{
		return this.Label;
		}

	const string seperator = "-";
	#endregion Public methods
	}

/// <summary>
/// Class which represents a Template cell
/// </summary>
	
public class TemplateInfo
	{
	#region Construction

	/// <summary>
	/// Constructor. Passing unmanaged strings must happen "Down" into native code for our supported
	/// platforms...
	/// </summary>
	/// <param name="modelName"></param>
	/// <param name="description"></param>
	
	internal unsafe TemplateInfo (char* modelName, char* description)
		{
		// Both pointers must point to null-terminated strings. They are copied when the object is
		// built, so the native memory can be released afterwards.
		this.m_name = new string (modelName);
		this.m_description = new string (description);
		}

	#endregion Construction

	#region Public Members
	
	/// <summary>
	/// Get the template cell name
	/// </summary>
	
	public string Name
		{
		get 
			{
			return m_name;
			}
		}

	/// <summary>
	/// Get the cell descriptions, may be an empty string
	/// </summary>
	
	public string Description
		{
		get 
			{
			return m_description;
			}
		}
	#endregion // Public Members

	/// <summary>
	/// Return the full template name in a form suitable to show to the user.
	/// </summary>
	/// <returns></returns>
	
	public override string ToString ()
		{
		return m_name;
		}
	#region Private data stuff...
	private string m_name;
	private string m_description;
	#endregion
	}

public class CreateMarkupParams
	{
	public CreateMarkupParams () {}

	public MarkupData MarkupProps
		{
		get
			{
			return m_markupData;
			}	
		set
			{
			m_markupData = value;
			}
		}

	public int ViewNumber
		{
		get
			{
			return m_viewNumber;
			}
		set
			{
			m_viewNumber = value;
			}
		}

	public ValueType Location            // DPoint3d 
		{
		get
			{
			return m_location;
			}
		set
			{
			m_location = value;
			}
		}

	public bool NoSwitch
		{
		get
			{
			return m_noSwitch;
			}
		set
			{
			m_noSwitch = value;
			}
		}
	
	public bool NoItemSetCopy
		{
		get
			{
			return m_noItemSetCopy;
			}
		set
			{
			m_noItemSetCopy = value;
			}
		}

	public bool IsClashMarkup
		{
		get
			{
			return m_isClashMarkup;
			}
		set
			{
			m_isClashMarkup = value;
			}
		}
	#region Private data members

	/// <summary>
	/// Each parameter set starts with its own empty MarkupData, at view 1, with no location.
	/// </summary>
	MarkupData m_markupData = new MarkupData();
	int   m_viewNumber = 1;
	ValueType /*DPoint3d*/ m_location = null;
	bool  m_noSwitch = false;
	bool  m_noItemSetCopy = false;
	bool  m_isClashMarkup = false;

	#endregion Private data members
	}

internal abstract partial class InstanceCollector
	{
	protected abstract bool CollectCallback (InstStore.IECInstance ecInstance, object userObj);

	/// <summary>
	/// Two classes match when their class names are equal, their schemas are both null or both
	/// present, and, when present, the schema names and major versions match. Minor versions are
	/// ignored, so a class from version 1.2 matches one from 1.5.
	/// </summary>
	protected static bool IsMatch(InstStore.IECInstance instance, ECSchema.IECClass ecClass)
		{
		// both instance and ecClass must be non-nulls
		if ((null == instance) || (null == ecClass))
			return false;

		// verify instance type
		ECSchema.IECClass instClass = instance.ClassDefinition;
		if (null == instClass)
			return false;

		// class names
		if (!string.Equals (instClass.Name, ecClass.Name))
			return false;
			
		// check schema name and versions ignoring the minor versions
		bool instanceSchemaIsNull = (null == instClass.Schema);
		if ((instanceSchemaIsNull) != (null == ecClass.Schema))
			return false;

		if ((null != instClass.Schema) && (null != ecClass.Schema)) 
			{
			// check schema name and versions ignoring the minor versions
			if (instClass.Schema.VersionMajor != ecClass.Schema.VersionMajor)
				return false;

			return (string.Equals (instClass.Schema.Name, ecClass.Schema.Name))
				? true
				: false; 
			}
		else
			return true; 
		}

	protected static bool RejectUnresolvedInstance(string strXml, InstStore.IECInstance ecInstance, object userObj)
		{
		return false;
		}

	}

}
