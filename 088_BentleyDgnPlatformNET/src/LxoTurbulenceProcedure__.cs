/*
 * Exposes the complexity setting of a native turbulence procedure through the inherited pointer,
 * which is cast to the turbulence type without a check.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    public partial class LxoTurbulenceProcedure : LxoProcedure
        {
        internal unsafe global::Bentley.DgnPlatform.LxoTurbulenceProcedure* GetNativeLxoTurbulenceProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoTurbulenceProcedure*)this.m_native;
            }
        public unsafe Double Complexity
            {
            get
                {
                return global::Module1.ixn ((global::Bentley.DgnPlatform.LxoTurbulenceProcedure*)this.m_native);
                }
            set
                {
                // The value is forwarded unchanged, and no range is enforced here.
                global::Module1.ixm ((global::Bentley.DgnPlatform.LxoTurbulenceProcedure*)this.m_native, value);
                }
            }
        }
    }
