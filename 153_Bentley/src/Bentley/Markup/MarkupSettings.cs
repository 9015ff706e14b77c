using System;
using System.Runtime.InteropServices;

using AecUnits = Bentley.Units;


namespace Bentley.Markup
{
/// <summary>
/// A container class of Markup settings. These can be read from and written to persistent settings
/// </summary>
public sealed class MarkupSettings
	{

	#region Private members

	/// <summary>
	/// DialogPaths exposes this same instance, so callers that edit it change these settings
	/// directly.
	/// </summary>
	PathList m_paths;
	string m_dgnLib;
	string m_templateName;
	string m_nameExpression;
	int m_previewSize;
	int m_nameDigits;
	PathSource m_pathSource;

	public sealed class CfgVarNames
		{
		public const string SearchPaths = "MS_MARKUPPATH";
		public const string TemplateName = "MS_MARKUPSHEETSEEDNAME";
		public const string TemplateDgnLib = "MS_MARKUPSHEETSEED";
		public const string PreviewSize = "MS_MARKUPVIEWRESOLUTION";
		public const string NameExpression = "MS_MARKUPNAMEEXPRESSION";
		public const string NameDigits = "MS_MARKUPNAMESEQUENCEDIGITS";
		}

	// Private class variables for default values
	const PathSource PATH_SOURCE_DEFAULT = PathSource.CfgVar;
	/// <summary>
	/// Each default lies within its MIN..MAX range. The preview default is also a multiple of
	/// PREVIEW_SIZE_INCREMENT, so assigning it through the setters leaves it unchanged.
	/// </summary>
	const int PREVIEW_SIZE_DEFAULT = 500;
	const int NAME_DIGITS_DEFAULT = 2;

	public const int NAME_DIGITS_MIN = 1;
	public const int NAME_DIGITS_MAX = 4;
	public const int PREVIEW_SIZE_MIN = 200;
	public const int PREVIEW_SIZE_MAX = 1200;
	public const int PREVIEW_SIZE_INCREMENT = 50;
	//  --------------------------------------------------------------------------------------------------------------------------------------
	//  This function provide default initialization of values
	//
	//  --------------------------------------------------------------------------------------------------------------------------------------

	private void InitializeToDefaults ()
		{

		m_pathSource = PATH_SOURCE_DEFAULT;
		m_dgnLib = string.Empty;
		m_templateName = string.Empty;
		m_previewSize = PREVIEW_SIZE_DEFAULT;
		m_paths = new PathList ();
		m_nameDigits = NAME_DIGITS_DEFAULT;
		m_nameExpression = string.Empty;
		}

	#endregion // Private members

	// Enumerate our MS_MARKUPPATH config variable into a list of paths
	#region IMarkupSettings Members

	/// <summary>
	/// Constructor that creates settings based on using the Framework settings persister
	/// </summary>
	/// <param name="settings"></param>
	public MarkupSettings (PersistentSettings settings)
		{
		// Defaults are set first so that any key missing from storage keeps its default value.
		InitializeToDefaults ();
		ReadFromStorage (settings);
		}

	/// <summary>
	/// Constructor that creates a default set of settings
	/// </summary>
	public MarkupSettings ()
		{
		InitializeToDefaults ();
		}

	/// <summary>
	/// Property which describes the source of the DWF search paths
	/// </summary>
	public PathSource SearchPathSource
		{
		get
			{
			return this.m_pathSource;
			}
		set
			{
			this.m_pathSource = value;
			}
		}

	/// <summary>
	/// Property which is the DGN library holding the template
	/// </summary>
	public string DgnLib
		{
		get
			{
			return this.m_dgnLib;
			}
		set
			{
			this.m_dgnLib = value;
			}
		}


	/// <summary>
	/// Property which is the name of the template cell in the seed file
	/// </summary>
	public string TemplateName
		{
		get
			{
			return this.m_templateName;
			}
		set
			{
			this.m_templateName = value;
			}
		}


	public int PreviewSize
		{
		get
			{
			return this.m_previewSize;
			}
		// Values over the maximum or under the minimum are clamped. Values in range are rounded
		// down to the increment, for example 537 becomes 500 and 1199 becomes 1150.
		set
			{
			// Corral the preview size
			if (value > PREVIEW_SIZE_MAX)
				this.m_previewSize = PREVIEW_SIZE_MAX;
			else if (value < PREVIEW_SIZE_MIN)
				this.m_previewSize = PREVIEW_SIZE_MIN;
			else
				// Make sure it's an exact multiple of the preview size increment.
				this.m_previewSize = (value / PREVIEW_SIZE_INCREMENT) * PREVIEW_SIZE_INCREMENT;
			}
		}

	/// <summary>
	/// Property which is the expression used to make markup file names
	/// </summary>
	public string NameExpression
		{
		get
			{
			return this.m_nameExpression;
			}
		set
			{
			this.m_nameExpression = value;
			}
		}

	public int NameDigits
		{
		get
			{
			return this.m_nameDigits;
			}
		// Clamped to 1..4, for example 0 becomes 1 and 7 becomes 4.
		set
			{
			// Corral
			if (value > NAME_DIGITS_MAX)
				this.m_nameDigits = NAME_DIGITS_MAX;
			else if (value < NAME_DIGITS_MIN)
				this.m_nameDigits = NAME_DIGITS_MIN;
			else
				this.m_nameDigits = value;
			}
		}

	/// <summary>
	/// The DWF search path list
	/// </summary>
	public PathList DialogPaths
		{
		get
			{
			return this.m_paths;
			}
		}

	/// <summary>
	/// Each call reads and expands the config variable again and returns a new read-only list.
	/// Changes to the variable are picked up on the next read, and mutating the result throws.
	/// </summary>
	public PathList CfgVarPaths
		{
		get
			{
			return new PathList (Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar (CfgVarNames.SearchPaths), true);
			}
		}

	//  --------------------------------------------------------------------------------------------------------------------------------------
	//  This function determines whether two settings objects have the same values
	//
	//  --------------------------------------------------------------------------------------------------------------------------------------

	public sealed override bool Equals (object obj)
		{
		// String settings ignore case. The dialog paths use PathList.Equals, so their order does
		// not matter.
		if ((null != obj) && GetType () == obj.GetType ())
			{
			MarkupSettings otherObj = (MarkupSettings)obj;

			if (m_pathSource != otherObj.m_pathSource) return false;

			if (m_previewSize != otherObj.m_previewSize) return false;
			if (m_nameDigits != otherObj.m_nameDigits) return false;

			if (!string.Equals (m_dgnLib, otherObj.m_dgnLib, StringComparison.CurrentCultureIgnoreCase)) return false;
			if (!string.Equals (m_templateName, otherObj.m_templateName, StringComparison.CurrentCultureIgnoreCase)) return false;
			if (!string.Equals (m_nameExpression, otherObj.m_nameExpression, StringComparison.CurrentCultureIgnoreCase)) return false;

			return m_paths.Equals (otherObj.m_paths);
			}
		else
			{
			return false;
			}
		}

	//  --------------------------------------------------------------------------------------------------------------------------------------
	//  This function reads from persistent settings
	//
	// -------------------------------------------------------------------------------------------------------------------------------------- 
	public void ReadFromStorage (PersistentSettings settings)
		{
		
		string pathSource = null;
		string dialogPaths = null;

	
		// These values go through the property setters, so out-of-range stored values are clamped
		// or rounded as they are read.
		PreviewSize = MarkupUtilities.readInt (settings, "Markup.PreviewSize", CfgVarNames.PreviewSize, PREVIEW_SIZE_DEFAULT);
		NameDigits = MarkupUtilities.readInt (settings, "Markup.NameDigits", CfgVarNames.NameDigits, NAME_DIGITS_DEFAULT);
		
		// Enum.IsDefined is case-sensitive and needs the exact member name, while a numeric string
		// is rejected. WriteToStorage writes ToString(), which matches this format.
		if (settings.TryGetStringValue ("Markup.SearchPathSource",out pathSource) && Enum.IsDefined(typeof (PathSource), pathSource))
			{
			this.m_pathSource = (PathSource)Enum.Parse (typeof (PathSource), pathSource);
			}
		else
			{
			this.m_pathSource = PATH_SOURCE_DEFAULT;
			}
		this.m_dgnLib = MarkupUtilities.readString(settings,"Markup.TemplateDgnLib",CfgVarNames.TemplateDgnLib);
		this.m_templateName = MarkupUtilities.readString(settings,"Markup.TemplateName",CfgVarNames.TemplateName);
		this.m_nameExpression = MarkupUtilities.readString(settings,"Markup.NameExpression",CfgVarNames.NameExpression);
		// The template library is stored in its display-name form after it is read from settings.
		this.m_dgnLib = MarkupUtilities.getFileDisplayName(this.m_dgnLib);

		// Clearing first means a missing "Markup.DialogPaths" key leaves the list empty rather
		// than stale. The list must not be read-only here, or Clear throws.
		this.m_paths.Clear ();
		// In this plugin we always overwrite the current dialog paths, although other plugins may add to their existing paths.
		if (settings.TryGetStringValue ("Markup.DialogPaths",out dialogPaths))
			{
			this.m_paths.Add (new PathList (dialogPaths));
			}

		}

	//  --------------------------------------------------------------------------------------------------------------------------------------
	//  This function writes to the persistent settings
	//
	//  --------------------------------------------------------------------------------------------------------------------------------------
	public void WriteToStorage (PersistentSettings settings)
		{
		if (null != settings)
			{
			settings.SetStringValue ("Markup.TemplateDgnLib", m_dgnLib);
			settings.SetStringValue ("Markup.TemplateName", m_templateName);
			settings.SetIntValue ("Markup.PreviewSize", m_previewSize);

			settings.SetStringValue ("Markup.SearchPathSource", ((PathSource)m_pathSource).ToString ());

			settings.SetIntValue ("Markup.NameDigits", this.m_nameDigits);
			settings.SetStringValue ("Markup.NameExpression", this.m_nameExpression);

			// Entries are joined with ';' and the trailing separator is trimmed, so an empty list
			// is written as "". The PathList constructor reads that back as an empty list.
			string paths = string.Empty;
			foreach (string i in m_paths)
				{
				paths = paths + i + ";";
				}
			paths = paths.TrimEnd (new char[] { ';' });
			settings.SetStringValue ("Markup.DialogPaths", paths);
			}
		
		}

	#endregion // IMarkupSettings Members

	}

}
