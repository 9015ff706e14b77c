using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
/********************************************************************************************/
//! Identifies the subsections of a csv for which a read context can check for presence
/********************************************************************************************/
public struct ParameterCsvSectionPresenceFlags
{
	//=======================================================================================
	//! Returns the native csv section
	//=======================================================================================
	static Bentley.DgnPlatform.ParameterCsvSection NativeSection(ParameterCsvSection section)
		{ return (Bentley.DgnPlatform.ParameterCsvSection) section; }

	/// <summary>
	/// One bit per section, indexed by the section's enum value; bit n set means section n is
	/// present.
	/// </summary>
	uint m_mask;

	//=======================================================================================
	//! Native access to underlying flags
	//=======================================================================================
	internal uint Mask
		{
		get { return m_mask; }
		set { m_mask = value; }
		}
	
	//=======================================================================================
	//! Flags construction
	//=======================================================================================
	internal ParameterCsvSectionPresenceFlags (uint mask)
		{
		m_mask = mask;
		}

	//=======================================================================================
	//! Queries presence of the given section
	//=======================================================================================
	[return: MarshalAs (UnmanagedType.U1)]
	public bool IsPresent (ParameterCsvSection section)
		{
		// The shift is done on an int, so a section value of 31 lands on the sign bit and values
		// of 32 or more wrap around modulo 32.
		return 0 != (m_mask & (1 << (byte) section));
		}

	//=======================================================================================
	//! Specifies the presence of the given section
	//=======================================================================================
	public void SetPresent (ParameterCsvSection section, [MarshalAs (UnmanagedType.U1)] bool present)
		{
		// Shifting 1u keeps the mask unsigned so that ~mask clears exactly one bit and leaves the
		// others alone.
		uint mask = 1u << (byte) section;
		if (present)
			m_mask |= mask;
		else
			m_mask &= ~mask;
		}

	//=======================================================================================
	//! Return whether flag are empty
	//=======================================================================================
	public bool IsEmpty
		{
		[return: MarshalAs (UnmanagedType.U1)]
		get { return 0 == m_mask; }
		}

	//=======================================================================================
	//! Clears all flags
	//=======================================================================================
	public void ClearAll ()
		{
		m_mask = 0;
		}

	//=======================================================================================
	//! Sets all flags
	//=======================================================================================
	public void SetAll ()
		{
		// Sets only the low eight bits, so sections whose value is 8 or higher are not marked
		// present by SetAll.
		m_mask = 255u;
		}

	//=======================================================================================
	//! Gets flags mask for save
	//=======================================================================================
	public uint GetMask ()
		{
		return m_mask;
		}

	//=======================================================================================
	//! Loads from a mask
	//=======================================================================================
	public static ParameterCsvSectionPresenceFlags FromMask (uint mask)
		{
		// The struct is unassigned here; writing its only field fully assigns it, so it can be
		// returned.
		ParameterCsvSectionPresenceFlags sectionFlags;
		sectionFlags.m_mask = mask;
		return sectionFlags;
		}
}

/********************************************************************************************/
//! The read context to specify any options for reading a CSV.
/********************************************************************************************/
public class ParameterCsvReadContext
{
	ParameterCsvSectionPresenceFlags m_presence;
	/// <summary>
	/// Null unless a caller sets it; nothing here fills in a default.
	/// </summary>
	IEnumerable<DgnFile> m_schemaSearchFiles;

	//=======================================================================================
	//! Create a read context. This is important for any read context - be sure to tell
	//! it which sections it might get and whether schema search files are available for
	//! them.
	//=======================================================================================
	public ParameterCsvReadContext (ParameterCsvSectionPresenceFlags presenceFlags)
		{
		// Flags are a value type, so the context keeps its own copy and later edits to the
		// caller's struct do not reach it.
		var flags = presenceFlags;
		m_presence = flags;
		}
	
	//=======================================================================================
	//! Gets\Sets any sections present in the csv to be read.
	//=======================================================================================
	public ParameterCsvSectionPresenceFlags PresenceFlags
		{
		get { return m_presence; }
		set { m_presence = value; }
		}

	//=======================================================================================
	//! Gets\Sets an enumerable of DgnFiles to search for schemas needed to read the CSV.
	//=======================================================================================
	public IEnumerable<DgnFile> SchemaSearchFiles
		{
		get { return m_schemaSearchFiles; }
		set { m_schemaSearchFiles = value; }
		}
}
} //namespace Bentley.DgnPlatformNET
