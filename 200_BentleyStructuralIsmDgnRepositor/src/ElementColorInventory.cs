/*
 * Caches DGN element color values for RGB integers in one shared inventory. Callers first register
 * RGB values with AddRgbValue. GetElementColor then resolves each registered value against a
 * DgnFile once and reuses the stored value until ClearElementColors marks every entry unresolved
 * again. White is mapped to the closest entry in the file's color map, and any other color is
 * created as an element color in the file.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  /// <summary>
  /// Pairs one RGB integer with its resolved DGN color; while the DGN slot holds 0xFFFFFFFF, IsUsed
  /// reports false.
  /// </summary>
  class ElementColorEntry
    {
    private const uint s_unusedColor = 0xFFFFFFFF;

    private int m_rgbValue;
    private uint m_dgnValue;

    public ElementColorEntry (int rgbValue)
      {
      m_rgbValue = rgbValue;
      m_dgnValue = s_unusedColor;
      }
    public int RGB
      {
      get
        {
        return m_rgbValue;
        }
      }
    public uint DGN
      {
      get
        {
        return m_dgnValue;
        }
      set
        {
        m_dgnValue = value;
        }
      }
    public bool IsUsed
      {
      get
        {
        bool result = (s_unusedColor != m_dgnValue);
        return result;
        }
      }
    public void SetUnused ()
      {
      m_dgnValue = s_unusedColor;
      }
    }

  class ElementColorInventory
    {
    private List <ElementColorEntry> m_elementColors;

    /// <summary>
    /// Linear search by RGB that returns null when the value was never registered; AddRgbValue
    /// keeps RGB values unique, so the first match is the only one.
    /// </summary>
    private ElementColorEntry FindElementColorEntry (int rgbValue)
      {
      foreach (ElementColorEntry entry in m_elementColors)
        {
        if (entry.RGB != rgbValue)
          continue;

        return entry;
        }

      return null;
      }

    protected ElementColorInventory ()
      {
      m_elementColors = new List <ElementColorEntry>();
      }

    static private ElementColorInventory s_inventory = null;

    /// <summary>
    /// Creates the inventory on the first call and returns that same object afterwards, so entries
    /// persist across files until they are cleared.
    /// </summary>
    public static ElementColorInventory GetInstance ()
      {
      if (null == s_inventory)
        s_inventory = new ElementColorInventory();

      return s_inventory;
      }

    public void AddRgbValue (int rgbValue)
      {
      if (null != FindElementColorEntry (rgbValue))
        return;

      ElementColorEntry entry = new ElementColorEntry (rgbValue);
      m_elementColors.Add (entry);
      }

    /// <summary>
    /// An unregistered RGB trips a debug assert and yields 0. The cached DGN value is not keyed by
    /// file, so only ClearElementColors forces it to be resolved again for a different DgnFile.
    /// </summary>
    public uint GetElementColor (int rggValue, DgnFile dgnFile)
      {
      ElementColorEntry entry = FindElementColorEntry (rggValue);
      if (null == entry)
        {
        System.Diagnostics.Debug.Assert (false);
        return 0;
        }

      if (entry.IsUsed)
        return entry.DGN;

      DgnColorMap map;
      RgbColorDef  rgb = new RgbColorDef (0xff, 0xff, 0xff);
      // White (0xff, 0xff, 0xff) is looked up as the closest existing color map entry instead of
      // being created as a new element color.
      if (rgb.ToInt() == entry.RGB)
        {
        map = DgnColorMap.GetForFile (dgnFile);
        entry.DGN = map.FindClosestMatch (ref rgb);
        }
      else
        {
        RgbColorDef rgb2 = new RgbColorDef (entry.RGB);
        entry.DGN = DgnColorMap.CreateElementColor (ref rgb2, null, null, dgnFile);
        }

      return entry.DGN;
      }

    /// <summary>
    /// Keeps the RGB registrations and resets only their DGN values, so the next GetElementColor
    /// call resolves each value again.
    /// </summary>
    public void ClearElementColors ()
      {
      foreach (ElementColorEntry entry in m_elementColors)
        {
        entry.SetUnused ();
        }
      }
    }
  }
