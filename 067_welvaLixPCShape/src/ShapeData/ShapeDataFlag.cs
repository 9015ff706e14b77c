/*
 * Holds one flag as four values: a shape key, a leg name, a flag type and a 16-bit flag value. It
 * copies them in from another ShapeDataFlag, a ShapeFlag or a tasShapeFlagRow, and Save writes
 * them out as a new row of the ShapeDS tasShapeFlag table. Constructors that take a source run the
 * default constructor and then the matching Copy. COM clients reach the object only through the
 * nested _ShapeDataFlag interface.
 */
using System;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape.ShapeData
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None), System.Runtime.InteropServices.Guid("00D9523C-C6F2-44e8-BECB-CAD6F30A5A0A"), Microsoft.VisualBasic.ComClass(ShapeDataFlag.ClassId, ShapeDataFlag.InterfaceId, ShapeDataFlag.EventsId)]
    public class ShapeDataFlag : ShapeDataFlag._ShapeDataFlag
    {

        #region  GUIDs 

        public const string ClassId = "00D9523C-C6F2-44e8-BECB-CAD6F30A5A0A";
        public const string InterfaceId = "127044F6-7AEE-4817-9484-3C89E76BF09C";
        public const string EventsId = "65ED1BC8-6680-4c2b-B0CF-BC5340BB0C13";

        #endregion 

        #region  Private Variables 

        private int m_ShpNameKey;
        private string m_LegName;
        private string m_FlagType;
        /// <summary>
        /// Stored as a short, so the value always lies between -32768 and 32767. The ShapeFlag
        /// overload of Copy converts with an overflow check to keep it there.
        /// </summary>
        private short m_FlagValue;

        #endregion 

        #region  Properties 

        public int ShpNameKey
        {
            get
            {
                return m_ShpNameKey;
            }
            set
            {
                m_ShpNameKey = value;
            }
        }

        public string LegName
        {
            get
            {
                return m_LegName;
            }
            set
            {
                m_LegName = value;
            }
        }

        public string FlagType
        {
            get
            {
                return m_FlagType;
            }
            set
            {
                m_FlagType = value;
            }
        }

        public short FlagValue
        {
            get
            {
                return m_FlagValue;
            }
            set
            {
                m_FlagValue = value;
            }
        }

        #endregion

        #region  Methods 

        /// <summary>
        /// Copies straight across with no conversion. A null source throws NullReferenceException
        /// before any field changes.
        /// </summary>
        public void Copy(ShapeDataFlag Other)
        {
            var source = Other;
            ShpNameKey = source.ShpNameKey;
            LegName = source.LegName;
            FlagType = source.FlagType;
            FlagValue = source.FlagValue;
        }

        /// <summary>
        /// The checked cast throws OverflowException for an out-of-range value instead of silently
        /// wrapping: 40000 throws here, while 300 becomes (short)300. Key, leg name and flag type
        /// are assigned before the cast, so a failed Copy leaves them already updated.
        /// </summary>
        public void Copy(ShapeFlag Other)
        {
            var source = Other;
            ShpNameKey = source.ShpNameKey;
            LegName = source.LegName;
            FlagType = source.FlagType;
            FlagValue = checked((short)source.FlagValue);
        }

        /// <summary>
        /// FlagValue is assigned without a cast, so the row's column already fits a short and needs
        /// no range check.
        /// </summary>
        public void Copy(ShapeDS.tasShapeFlagRow Other)
        {
            var source = Other;
            ShpNameKey = source.ShpNameKey;
            LegName = source.LegName;
            FlagType = source.FlagType;
            FlagValue = source.FlagValue;
        }

        public ShapeDataFlag() : base()
        {
            
        }

        public ShapeDataFlag(ShapeDataFlag Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataFlag(ShapeFlag Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataFlag(ShapeDS.tasShapeFlagRow Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// Adds one new row per call. NewtasShapeFlagRow builds it detached, all four values are
        /// filled in, and only then does AddtasShapeFlagRow attach it. Repeated calls add duplicate
        /// rows, because no existing row is looked up or updated.
        /// </summary>
        public void Save(ShapeDS ShapeDataSet)
        {
            ShapeDS.tasShapeFlagRow NewRow = default;
            NewRow = ShapeDataSet.tasShapeFlag.NewtasShapeFlagRow();
            {
                var withBlock = NewRow;
                withBlock.ShpNameKey = ShpNameKey;
                withBlock.LegName = LegName;
                withBlock.FlagType = FlagType;
                withBlock.FlagValue = FlagValue;
            }
            ShapeDataSet.tasShapeFlag.AddtasShapeFlagRow(NewRow);
        }

        #endregion

        #region  Interfaces 

        /// <summary>
        /// A property's getter and setter share its DispId. Late-bound COM callers dispatch by
        /// these numbers, so changing one sends existing callers to a different member.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("127044F6-7AEE-4817-9484-3C89E76BF09C")]
        public interface _ShapeDataFlag
        {
            #region  Public Properties 
            [System.Runtime.InteropServices.DispId(1)]
            int ShpNameKey { [System.Runtime.InteropServices.DispId(1)] get; [System.Runtime.InteropServices.DispId(1)] set; }
            [System.Runtime.InteropServices.DispId(2)]
            string LegName { [System.Runtime.InteropServices.DispId(2)] get; [System.Runtime.InteropServices.DispId(2)] set; }
            [System.Runtime.InteropServices.DispId(3)]
            string FlagType { [System.Runtime.InteropServices.DispId(3)] get; [System.Runtime.InteropServices.DispId(3)] set; }
            [System.Runtime.InteropServices.DispId(4)]
            short FlagValue { [System.Runtime.InteropServices.DispId(4)] get; [System.Runtime.InteropServices.DispId(4)] set; }
            #endregion 

            #region  Public Methods 
            [System.Runtime.InteropServices.DispId(5)]
            void Copy(ShapeDataFlag Other);
            [System.Runtime.InteropServices.DispId(6)]
            void Copy(ShapeFlag Other);
            [System.Runtime.InteropServices.DispId(7)]
            void Copy(ShapeDS.tasShapeFlagRow Other);
            [System.Runtime.InteropServices.DispId(8)]
            void Save(ShapeDS ShapeDataSet);
            #endregion 
        }

        #endregion
    }

}
