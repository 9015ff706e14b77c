/*
 * Wraps one shape flag row of the ShapeDS data set, reading and writing its shape key, leg name,
 * flag type and flag value directly on the row. An instance can bind to a row passed in, so that
 * its changes land in that row. It can also build a fresh row from a temporary table, optionally
 * copying all four values from another ShapeFlag.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape {
    //
    // Class that has the elements of a shape flag
    //
    [ComClass("ECE540A2-7AB8-46e1-98C7-2145FDE85D54", "1EA893B0-DCCF-43d8-A670-6A7E403E3662", "0D9F8E92-84ED-436d-A9E8-109A8B53EBE0")]
    [ClassInterface(ClassInterfaceType.None)]
    //// The GUID of the COM Object itself
    [Guid("ECE540A2-7AB8-46e1-98C7-2145FDE85D54")]
    public class ShapeFlag : ShapeFlag._ShapeFlag {
        //// These must be this way, they cannot be declared as user's variables
        public const string ClassId = "ECE540A2-7AB8-46e1-98C7-2145FDE85D54";
        public const string InterfaceId = "1EA893B0-DCCF-43d8-A670-6A7E403E3662";
        public const string EventsId = "0D9F8E92-84ED-436d-A9E8-109A8B53EBE0";

        //// Internal variables
        private DAL.ShapeDS.tasShapeFlagRow m_ShapeFlagData;
        
        //
        // Properties
        //
        public int ShpNameKey {
            get { return m_ShapeFlagData.ShpNameKey; }
            set { m_ShapeFlagData.ShpNameKey = value; }
        }

        public string LegName {
            get { return m_ShapeFlagData.LegName; }
            set { m_ShapeFlagData.LegName = value; }
        }

        public string FlagType {
            get { return m_ShapeFlagData.FlagType; }
            set { m_ShapeFlagData.FlagType = value; }
        }

        public Int32 FlagValue {
            get { return m_ShapeFlagData.FlagValue; }
            // The value is narrowed to 16 bits in a checked context: 1200 is stored, while 40000
            // or anything outside -32768 to 32767 throws OverflowException and leaves the row
            // unchanged.
            set { m_ShapeFlagData.FlagValue = checked((Int16)value); }
        }
        
        //
        // Internal properties
        //
        protected internal DAL.ShapeDS.tasShapeFlagRow FlagDataRow {
            get { return m_ShapeFlagData; }
            set { m_ShapeFlagData = value; }
        }

        //
        // Constructors
        //
        public ShapeFlag(DAL.ShapeDS.tasShapeFlagRow FlagInfo) {
            // Binds to the given row rather than copying it, so later property writes change that
            // row.
            m_ShapeFlagData = FlagInfo;
        }

        public ShapeFlag(ShapeFlag FlagInfo) {
            DAL.ShapeDS.tasShapeFlagDataTable objFlagData = new DAL.ShapeDS.tasShapeFlagDataTable();
            // The copy gets its own row, so edits to the copy do not reach the source flag's row;
            // FlagValue is copied through the checked setter.
            m_ShapeFlagData = objFlagData.NewtasShapeFlagRow();
            
            ShapeFlag objFlag = FlagInfo;
            ShpNameKey = objFlag.ShpNameKey;
            LegName = objFlag.LegName;
            FlagType = objFlag.FlagType;
            FlagValue = objFlag.FlagValue;
            objFlag = null;
            objFlagData.Dispose();
        }

        public ShapeFlag() {
            DAL.ShapeDS.tasShapeFlagDataTable objFlagData = new DAL.ShapeDS.tasShapeFlagDataTable();
            // The new row comes from a temporary table that is disposed right away; the row is not
            // added to that table here.
            m_ShapeFlagData = objFlagData.NewtasShapeFlagRow();
            objFlagData.Dispose();
        }

        //
        // Interface for the COM Class
        //
        [ComVisible(true)]
        [Guid("1EA893B0-DCCF-43d8-A670-6A7E403E3662")]
        public interface _ShapeFlag {
            [DispId(1)]
            int ShpNameKey { [DispId(1)]get; [DispId(1)]set; }
            [DispId(2)]
            string LegName { [DispId(2)]get; [DispId(2)]set; }
            [DispId(3)]
            string FlagType { [DispId(3)]get; [DispId(3)]set; }
            [DispId(4)]
            int FlagValue { [DispId(4)]get; [DispId(4)]set; }
        }
    }
}
