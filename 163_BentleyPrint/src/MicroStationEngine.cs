using System.Windows;
using System.Security;
using System.ServiceModel;
using System.Diagnostics;
using System.Resources;
using System.Security.Cryptography;


namespace Bentley.Print
    {
    #region MicroStationEngine

    /// <summary>
    /// <para>Represents the environment of a MicroStation engine. </para>
    /// MicroStationEngine can be used to build pools of MicroStation engines.
    /// Each engine is represented by a System.Diagnostics.Process object.
    /// Control over the properties of the MicroStation engine is available through
    /// the MicroStationEngine.MicroStationProcess property.
    /// </summary>
    public partial class MicroStationEngine
        {
        };
    #endregion
    }
