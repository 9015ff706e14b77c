using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// An abstract base class to hold common variables/methods for both Area- and VolumeFormatters.
    /// </summary>
    public abstract class AreaOrVolumeFormatterBase : DoubleFormatterBase
    {
        // Must be defined in derived classes
        internal unsafe abstract DgnPlatform.AreaOrVolumeFormatterBase* GetAreaFormatterBaseP();

        /// <summary>
        /// UOR ratio of nominal to actual distances
        /// </summary> 
        public unsafe double UorPerStorageUnit
        {
            // Storage units are converted to UORs by this ratio on the native side.
            get { return Methods.AreaOrVolumeFormatterBaseInterop.GetUorPerStorageUnit(GetAreaFormatterBaseP()); }
            set { Methods.AreaOrVolumeFormatterBaseInterop.SetUorPerStorageUnit(GetAreaFormatterBaseP(), value); }
        }
        /// <summary>
        ///ratio of actual to displayed distances	
        /// </summary> 
        public unsafe double ScaleFactor
        {
            // Ratio of actual distances to displayed distances.
            get { return Methods.AreaOrVolumeFormatterBaseInterop.GetScaleFactor(GetAreaFormatterBaseP()); }
            set { Methods.AreaOrVolumeFormatterBaseInterop.SetScaleFactor(GetAreaFormatterBaseP(), value); }
        }
        /// <summary>
        /// true if output includes unit label
        /// </summary> 
        public unsafe bool ShowUnitLabel
        {
            // Bools cross to native code as one byte in both directions.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return Methods.AreaOrVolumeFormatterBaseInterop.GetShowUnitLabel(GetAreaFormatterBaseP()); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { Methods.AreaOrVolumeFormatterBaseInterop.SetShowUnitLabel(GetAreaFormatterBaseP(), value); }
        }

        /// <summary>
        /// place a space between Value and LabelText making it suffix
        /// </summary> 
        public unsafe bool LabelDecoratorAsSuffix
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return Methods.AreaOrVolumeFormatterBaseInterop.GetLabelDecoratorAsSuffix(GetAreaFormatterBaseP()); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { Methods.AreaOrVolumeFormatterBaseInterop.SetLabelDecoratorAsSuffix(GetAreaFormatterBaseP(), value); }
        }

        /// <summary>
        /// The meta data for the storage unit.
        /// </summary>
        public unsafe UnitDefinition StorageUnit
        {
            // Each read builds a new managed UnitDefinition from the native definition.
            get { return Convert.UnitDefinitionToManaged(Methods.AreaOrVolumeFormatterBaseInterop.GetStorageUnit(GetAreaFormatterBaseP())); }
        }

        /// <summary>
        /// The meta data for the master unit.
        /// </summary>
        public unsafe UnitDefinition MasterUnit
        {
            get { return Convert.UnitDefinitionToManaged(Methods.AreaOrVolumeFormatterBaseInterop.GetMasterUnit(GetAreaFormatterBaseP())); }
        }
    }
}
