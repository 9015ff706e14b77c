namespace Bentley.SelectServer.ManagedClient
{
  using System;
  
  // THIS IS CURRENTLY JUST A CUT OF THE PLATFORM LIST USED IN PROJECTWISE
  
  // To preserve the identity of the Enum value fields, never drop them.
  // And add new values only at the end of the list!

  /// <summary>
  /// Values of the PlatformType enumerator are used by some of the added convenience methos in the 
  /// SelectClient part of EntLicLib
  /// </summary>
  public enum PlatformType
  {
    /// <summary>
    /// no platform specified, all methods will not work
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Bentley's MicroStation product.
    /// </summary>
    MicroStation = 1,
    /// <summary>
    /// AutoDesk's AutoCAD product.
    /// </summary>
    AutoCAD,
    /// <summary>
    /// ESRI's ArcGIS product.
    /// </summary>
    ArcGIS,
    /// <summary>
    /// not used
    /// </summary>
    Standalone,
    /// <summary>
    /// not used
    /// </summary>
    Navigator,
    /// <summary>
    /// Bentley's modular mix of all platforms above into one product.
    /// </summary>
    MX,
    /// <summary>
    /// not used
    /// </summary>
    GEOPAK,
    /// <summary>
    /// not used
    /// </summary>
    InRoads,
    /// <summary>
    /// not used
    /// </summary>
    OpenPlantModeler,
    /// <summary>
    /// not used
    /// </summary>
    OutlookConnector,
    /// <summary>
    /// not used
    /// </summary>
    SharePointConnector,
    /// <summary>
    /// not used
    /// </summary>
    ProjectWise,
  }
}
