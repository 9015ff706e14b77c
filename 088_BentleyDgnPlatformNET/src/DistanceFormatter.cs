using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Controls output of distance numbers, so they can be displayed to users.
    /// </summary>
    public partial class DistanceFormatter : DoubleFormatterBase, IDisposable
    {
        /// <summary>
        /// Native distance formatter behind every property in this class.
        /// </summary>
        private unsafe DgnPlatform.DistanceFormatter* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.DistanceFormatter* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// The unit format describes the possible forms for representing distance as given by DgnUnitFormat.
        /// </summary>
        public unsafe DgnUnitFormat UnitFormat
        {
            // DgnUnitFormat is converted by numeric value in both directions, so the managed and
            // native enums must match.
            get { return (DgnUnitFormat)Methods.DistanceFormatterInterop.GetUnitFormat(m_native); }
            set { Methods.DistanceFormatterInterop.SetUnitFormat(m_native, (Bentley.DgnPlatform.DgnUnitFormat)value); }
        }

        /// <summary>
        /// Converts from storage units to Uors. 
        /// </summary>
        public unsafe double UorPerStorageUnit
        {
            get
            {
                return Methods.DistanceFormatterInterop.GetUorPerStorageUnit(m_native);
            }

            set
            {
                Methods.DistanceFormatterInterop.SetUorPerStorageUnit(m_native, value);
            }
        }

        /// <summary>
        /// Ratio of actual to displayed distances.
        /// </summary>
        public unsafe double ScaleFactor
        {
            get
            {
                return Methods.DistanceFormatterInterop.GetScaleFactor(m_native);
            }

            set
            {
                Methods.DistanceFormatterInterop.SetScaleFactor(m_native, value);
            }
        }

        /// <summary>
        /// When true, include a label representing the unit that the distance is being displayed in.
        ///<para>
        /// For example, if it is set to false, then 12 inches appears as "12", and if it is true this becomes "12 in".
        ///</para>
        ///<para>
        /// The label shown is a result of the unit format.
        ///</para>
        /// </summary>
        public unsafe bool UnitLabelFlag
        {
            // Bool values cross to native code as one byte in both the getter and the setter.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.DistanceFormatterInterop.GetUnitLabelFlag(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.DistanceFormatterInterop.SetUnitLabelFlag(m_native, value);
            }
        }

        /// <summary>
        /// When true, do not write zero master units.
        /// </summary>
        public unsafe bool SuppressZeroMasterUnits
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.DistanceFormatterInterop.GetSuppressZeroMasterUnits(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.DistanceFormatterInterop.SetSuppressZeroMasterUnits(m_native, value);
            }
        }

        /// <summary>
        /// When true, do not write zero sub units.
        /// </summary>
        public unsafe bool SuppressZeroSubUnits
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.DistanceFormatterInterop.GetSuppressZeroSubUnits(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.DistanceFormatterInterop.SetSuppressZeroSubUnits(m_native, value);
            }
        }
        /// <summary>
        /// Used to flag when we are writing a full view coordinate readout string.
        /// </summary>
        public unsafe bool IsDgnCoordReadOutCapable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.DistanceFormatterInterop.GetDgnCoordReadOutCapable(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.DistanceFormatterInterop.SetDgnCoordReadOutCapable(m_native, value);
            }
        }

        /// <summary>
        /// The minimum distance output resolution.
        /// </summary>
        public unsafe double MinimumResolution
        {
            get
            {
                // Read-only here. The resolution is reported by the native formatter and cannot be
                // set through this wrapper.
                return Methods.DistanceFormatterInterop.GetMinimumRes(m_native);
            }
        }

        /// <summary>
        /// The meta data for the storage unit.
        /// </summary>
        public unsafe UnitDefinition StorageUnit
        {
            // Each read converts the native unit definition into a new managed UnitDefinition
            // value.
            get { return Convert.UnitDefinitionToManaged(Methods.DistanceFormatterInterop.GetStorageUnit(m_native)); }
        }

        /// <summary>
        /// The meta data for the master unit.
        /// </summary>
        public unsafe UnitDefinition MasterUnit
        {
            get { return Convert.UnitDefinitionToManaged(Methods.DistanceFormatterInterop.GetMasterUnit(m_native)); }
        }

        /// <summary>
        /// The meta data for the sub unit.
        /// </summary>
        public unsafe UnitDefinition SubUnit
        {
            get { return Convert.UnitDefinitionToManaged(Methods.DistanceFormatterInterop.GetSubUnit(m_native)); }
        }

        /// <summary>
        /// The DWG unit format.
        /// </summary>
        public unsafe DwgUnitFormat DwgUnitFormat
        {
            get { return (DwgUnitFormat)Methods.DistanceFormatterInterop.GetDwgUnitFormat(m_native); }
            // Only the format comes from the caller. The third native argument is always -1.
            set { Methods.DistanceFormatterInterop.SetDwgUnitFormat(m_native, (Bentley.DgnPlatform.DwgUnitFormat)value, -1); }
        }

        /// <summary>
        /// Returns a clone, a new DistanceFormatter of the requested class.
        /// </summary>
        public DistanceFormatter Clone()
        {
            // The clone is a separate wrapper built by the copy constructor.
            return new DistanceFormatter(this);
        }

        /// <summary>
        /// Initialize using DWG modelspace/paperspace DXF HEADER variables.
        /// </summary>
        /// <param name="modelInfo"></param>
        public unsafe void InitializeForDwg(ModelInfo modelInfo)
        {
            // Reads the native model info from the argument, so modelInfo must be non-null.
            Methods.DistanceFormatterInterop.InitializeForDwg(m_native, modelInfo.GetNativeP());
        }

        //! Dispose pattern for IDisposable

        /// <summary>
        /// Dispose the DistanceFormatter.
        /// </summary>
        /// <param name="disposing">True for a dispose call and false for a finalizer call.</param>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the marshaller, so finalization alone still releases it.
            if (disposing)
            {
                //! dispose call, clean up any managed resources and call the destructor
                FreeMarshaller();
            }
            else
            {
                //! finalizer call clean up unmanaged resources here
                FreeMarshaller();
            }
        }

        /// <summary>
        /// Dispose the DistanceFormatter.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has run, the finalizer does not free the marshaller again.
            GC.SuppressFinalize(this);
        }
    }
}
