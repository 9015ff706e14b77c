/*
 * Enumerations for docking zones: the content a zone holds, how a host lays out its children,
 * where a zone sits, its docking state, and whether it hosts or holds content. Only the location
 * type is a bit-flag set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
	public enum ZoneContentType
	{
        None            = 0x00,
		Panel			= 0x01,
		Toolbar			= 0x02,
		/// <summary>
		/// OR-ing Panel and Toolbar gives this value, even though the enum has no Flags attribute.
		/// </summary>
		PanelAndToolbar	= 0x03,
	}

	public enum ZoneHostType
	{
        None                    = 0x00,
		Vertical                = 0x01,
		Horizontal              = 0x02,
		TopLeftRightBottom      = 0x03,
        Tabbed                  = 0x04,
        Floating                = 0x05,
        AutoHide                = 0x06
	}
    
    [Flags]
    public enum ZoneLocationType
    {
        /// <summary>
        /// FloatingZone and None are both zero, so HasFlag with either is always true.
        /// </summary>
        FloatingZone                = 0x0000,
        None                        = 0x0000,
        LeftZone                    = 0x0001,
        RightZone                   = 0x0002,
        TopZone                     = 0x0004,
        BottomZone                  = 0x0008,
        TabZone                     = 0x0020,
        FillZone                    = 0x0040,
        RemainderZone               = 0x0080,
        ExpansionZone               = 0x0100,
        AutoHideZone                = 0x0200,
        Other                       = 0x0400,
    }

    public enum ZoneState
    {
        /// <summary>
        /// Being zero, Orphaned is the default value of any unset ZoneState.
        /// </summary>
        Orphaned,
        Docked,
        Floating,
        AutoHide,
        AutoHideGroup
    }

	public enum ZoneType
	{
		HostZone = 0,
		ContentZone
	}
}
