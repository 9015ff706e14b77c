/*
 * Holds one connection setting: a status fixed when it is constructed, a display label, and a list
 * of values whose setter checks each assignment before storing it. The status queries compare that
 * status against the enumeration values, and a processed setting is limited to a single value.
 */
using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI
{
  public class ConnectionSetting
  {
    #region Private members
    private IList<Object> m_Values = new List<Object>();
    private IWarningListener m_WarningListener;
    #endregion

    #region Constructors
    public ConnectionSetting(ConnectionSettingStatus status)
    {
      this.Status = status;
      this.Label = "";
      this.m_Values = new List<Object>();
    }
    #endregion

    #region Properties
    public string Label { get; set; }
    public ConnectionSettingStatus Status { get; private set; }

    public IList<Object> Values
    {
      get { return this.m_Values; }

      set
      {
        Utilities.NullCheck("value", value);
        
        if (value.Count == 0)
        {
          throw ExceptionBuilder.CreateException (Renbevia.DotNetDSI.Properties.Resources.CONN_SETTINGS_EMPTY);
        }

        // A processed setting must get exactly one value: two values throw for a Processed setting
        // but pass for an Optional or Required one.
        if (this.IsProcessed() && 1 != value.Count)
        {
          throw ExceptionBuilder.CreateException( Renbevia.DotNetDSI.Properties.Resources.CONN_SETTINGS_PROCMULTIPLE);
        }

        // Any null entry rejects the whole list, and the previous values stay in place.
        foreach (Object setting in value)
        {
          if (null == setting)
          {
            throw ExceptionBuilder.CreateException( Renbevia.DotNetDSI.Properties.Resources.CONN_SETTINGS_ONENULL);
          }
        }

        // The caller's list itself is stored, not a copy.
        this.m_Values = value;
      }
    }
    #endregion

    #region Public methods
    public bool IsOptional()
    {
      return ConnectionSettingStatus.Optional == this.Status;
    }

    public bool IsProcessed()
    {
      return ConnectionSettingStatus.Processed == this.Status;
    }

    public bool IsRequired()
    {
      return ConnectionSettingStatus.Required == this.Status;
    }

    public void RegisterWarningListener(IWarningListener warningListener)
    {
      Utilities.NullCheck("warningListener", warningListener);
      this.m_WarningListener = warningListener;
    }
    #endregion
  }
}
