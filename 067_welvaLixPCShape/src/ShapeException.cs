/*
 * Holds three strings that describe a shape error: a message, a leg list and an error level. They
 * can be read and written from .NET and from COM. The class implements only _ShapeException and
 * does not derive from System.Exception, so it cannot be used with throw; it is passed around as
 * an ordinary object.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape
{
    [ClassInterface(ClassInterfaceType.None), Guid("EF9E5BA9-0E79-4458-84F5-71F74A25D74F"), ComClass(ShapeException.ClassId, ShapeException.InterfaceId, ShapeException.EventsId)]
    public class ShapeException :  ShapeException._ShapeException
    {
        #region "COM GUIDs"
        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "EF9E5BA9-0E79-4458-84F5-71F74A25D74F";
        public const string InterfaceId = "9C2E7467-2F66-49b1-9E4C-D29EFDE3B71B";
        public const string EventsId = "C930091E-9EFA-4e40-AD2B-68D30D635C49";
        #endregion

        /// <summary>
        /// Any field that a constructor does not set stays null.
        /// </summary>
        private string m_LegList;
        private string m_ExcepMsg;
        private string m_ErrorLevel;
        public string LegList
        {
            get
            {
                return m_LegList;
            }
            set
            {
                m_LegList = value;
            }
        }
        public string ExcepMsg
        {
            get
            {
                return m_ExcepMsg;
            }
            set
            {
                m_ExcepMsg = value;
            }
        }

        public string ErrorLevel
        {
            get
            {
                return m_ErrorLevel;
            }
            set
            {
                m_ErrorLevel = value;
            }
        }
        /// <summary>
        /// Leaves all three values null. A public parameterless constructor is what lets COM
        /// clients create the class.
        /// </summary>
        public ShapeException()
        {
        }

        public ShapeException(string sExMsg)
        {
            m_ExcepMsg = sExMsg;
        }

        public ShapeException(string sExMsg, string sLegList)
        {
            m_LegList = sLegList;
            m_ExcepMsg = sExMsg;
        }

        /// <summary>
        /// Each overload sets one more field, in the order message, leg list, error level.
        /// </summary>
        public ShapeException(string sExMsg, string sLegList, string sErrLvl)
        {
            m_ErrorLevel = sErrLvl;
            m_LegList = sLegList;
            m_ExcepMsg = sExMsg;
        }
        /// <summary>
        /// The COM IDispatch interface is used by classic COM containers
        /// </summary>
        [Guid("9C2E7467-2F66-49b1-9E4C-D29EFDE3B71B"), ComVisible(true)]
        public interface _ShapeException
        {
            /// <summary>
            /// The DispIds fix the dispatch numbers that COM clients use for these properties.
            /// </summary>
            [DispId(1)]
            string LegList { get; set; }
            [DispId(2)]
            string ExcepMsg { get; set; }

            [DispId(3)]
            string ErrorLevel { get; set; }
        }
    }
}
