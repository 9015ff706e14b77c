/*
 * A snapshot of table line and fill symbology, where each value has a flag that says whether it is
 * set. The internal constructor copies all six flags and all six values out of a native struct
 * once, so later changes to the native struct don't show here. Setting a value through its
 * property also sets its flag, and no member clears a flag, so once a flag is true it stays true
 * on that copy. A default-constructed instance has every flag false and every value zero or false.
 */
using System;

using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.Elements
    {
    public struct TableSymbologyValues
        {
        private bool m_lineVisibleFlag;
        private bool m_colorFlag;
        private bool m_styleFlag;
        private bool m_weightFlag;
        private bool m_fillVisibleFlag;
        private bool m_fillColorFlag;

        private bool m_lineVisibleVal;
        private UInt32 m_colorVal;
        private int m_styleVal;
        private UInt32 m_weightVal;
        private bool m_fillVisibleVal;
        private UInt32 m_fillColorVal;

        internal unsafe TableSymbologyValues (DgnPlatform.TableSymbologyValues * vals)
            {
            m_lineVisibleFlag = DgnPlatform.TableSymbologyValues.LineVisibleIsValid(vals);
            m_colorFlag       = DgnPlatform.TableSymbologyValues.LineColorIsValid(vals);
            m_styleFlag       = DgnPlatform.TableSymbologyValues.LineStyleIsValid(vals);
            m_weightFlag      = DgnPlatform.TableSymbologyValues.LineWeightIsValid(vals);
            m_fillVisibleFlag = DgnPlatform.TableSymbologyValues.FillVisibleIsValid(vals);
            m_fillColorFlag   = DgnPlatform.TableSymbologyValues.FillColorIsValid(vals);

            // Values are copied even where their flag is false, so a value without its flag holds
            // whatever the native getter returned; check the Has... property before using it.
            m_lineVisibleVal  = DgnPlatform.TableSymbologyValues.GetLineVisible(vals);
            m_colorVal        = DgnPlatform.TableSymbologyValues.GetLineColor(vals);
            m_styleVal        = DgnPlatform.TableSymbologyValues.GetLineStyle(vals);
            m_weightVal       = DgnPlatform.TableSymbologyValues.GetLineWeight(vals);
            m_fillVisibleVal  = DgnPlatform.TableSymbologyValues.GetFillVisible(vals);
            m_fillColorVal    = DgnPlatform.TableSymbologyValues.GetFillColor(vals);
            }

        public bool HasLineVisible   { get { return this.m_lineVisibleFlag; } }
        public bool HasLineColor     { get { return this.m_colorFlag; } }
        public bool HasLineStyle     { get { return this.m_styleFlag; } }
        public bool HasLineWeight    { get { return this.m_weightFlag; } }
        public bool HasFillVisible   { get { return this.m_fillVisibleFlag; } }
        public bool HasFillColor     { get { return this.m_fillColorFlag; } }

        /// <summary>
        /// For example, setting LineVisible to false turns HasLineVisible from false to true while
        /// the value stays false, which marks the setting as given rather than unset.
        /// </summary>
        public bool LineVisible      { get { return this.m_lineVisibleVal; } set { m_lineVisibleFlag = true; m_lineVisibleVal = value; } }
        public UInt32 LineColor      { get { return this.m_colorVal; }       set { m_colorFlag       = true; m_colorVal       = value; } }
        public int LineStyle         { get { return this.m_styleVal; }       set { m_styleFlag       = true; m_styleVal       = value; } }
        public UInt32 LineWeight     { get { return this.m_weightVal; }      set { m_weightFlag      = true; m_weightVal      = value; } }
        public bool FillVisible      { get { return this.m_fillVisibleVal; } set { m_fillVisibleFlag = true; m_fillVisibleVal = value; } }
        public UInt32 FillColor      { get { return this.m_fillColorVal; }   set { m_fillColorFlag   = true; m_fillColorVal   = value; } }
        }
    }
