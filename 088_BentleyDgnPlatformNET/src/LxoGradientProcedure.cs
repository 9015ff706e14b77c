/*
 * Wraps a native LxoGradientProcedure, exposing its gradient input mode and five float envelopes:
 * value, red, green, blue and alpha. The mode is read and written by casting between the managed
 * and native GradientInput enums by number. Each envelope getter asks Module1 for a native
 * envelope pointer and wraps it in a new LxoFloatEnvelope that holds this procedure as its
 * container, so the procedure stays reachable while any envelope wrapper is in use.
 */
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Procedural texture element description.
    /// </summary>
    public partial class LxoGradientProcedure : LxoProcedure
        {
        internal unsafe Bentley.DgnPlatform.LxoGradientProcedure* GetNativeLxoGradientProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoGradientProcedure*)m_native;
            }

        //  PROPERTIES

        public unsafe GradientInput GradientInput
            {
            get
                {
                // The numeric cast is unchecked, so a native value with no managed member comes
                // back as an unnamed GradientInput.
                return (GradientInput)Module1.jcc ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native);
                }

            set
                {
                // Any integer held in value is passed through, so the managed and native enums
                // must keep matching numbers.
                Module1.jcb ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native, (Bentley.DgnPlatform.LxoGradientProcedure.GradientInput)value);
                }
            }//GradientInput

        //  METHODS

        public unsafe LxoFloatEnvelope GetValueEnvelope ()
            {
            // A new wrapper is created on every call, so two calls give different objects over the
            // same native envelope; compare them with Equals, not by reference.
            return new LxoFloatEnvelope (Module1.jca ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native), this);
            }//GetValueEnvelope


        public unsafe LxoFloatEnvelope GetRedEnvelope ()
            {
            // Passing this as container keeps the gradient procedure referenced for as long as the
            // returned envelope is reachable.
            return new LxoFloatEnvelope (Module1.jbz ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native), this);
            }//GetRedEnvelope


        public unsafe LxoFloatEnvelope GetGreenEnvelope ()
            {
            return new LxoFloatEnvelope (Module1.jby ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native), this);
            }//GetGreenEnvelope


        public unsafe LxoFloatEnvelope GetBlueEnvelope ()
            {
            return new LxoFloatEnvelope (Module1.jbx ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native), this);
            }//GetBlueEnvelope


        public unsafe LxoFloatEnvelope GetAlphaEnvelope ()
            {
            return new LxoFloatEnvelope (Module1.jbw ((Bentley.DgnPlatform.LxoGradientProcedure*)m_native), this);
            }//GetAlphaEnvelope

    }//LxoGradientProcedure
}
