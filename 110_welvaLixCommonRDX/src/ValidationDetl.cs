/*
 * Records one validation finding: its result and action, the question number and field it
 * concerns, a message number with string parameters, and a message text. Validation creates these
 * entries in AddValidationDetl and sorts them by their Validation value. The MsgParam indexer
 * reads parameters by position and returns "" when none is available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    [Serializable()]
    public class ValidationDetl
    {
        /// <summary>
        /// NA and None share the value 0, the default for a new entry, so both mean no particular
        /// field; ID is 1 and the remaining names follow in order.
        /// </summary>
        public enum ErrorField
        {
            NA,
            None = NA,
            ID,
            JobID,
            Release,
            SalesOrder,
            BidItem,
            ExcuseCode,
            PlacingCode,
            ShapeID,
            RecutID,
            DeliveryDate

        }

        private Common.ValidationResults m_Validation;
        private Common.ValidationActions m_Action;

        private int m_QstnNo;
        private ErrorField m_Field;

        private string m_Message;

        private int m_MessageNo;
        private List<string> m_MsgParams;




        /// <summary>
        /// The parameter list is created here so callers can AddRange into it directly, though it
        /// can still be replaced with null through MsgParams.
        /// </summary>
        public ValidationDetl() => m_MsgParams = new List<string>();



        public Common.ValidationResults Validation
        {
            get => m_Validation;
            set => m_Validation = value;
        }

        public Common.ValidationActions Action
        {
            get => m_Action;
            set => m_Action = value;
        }

        public int QstnNo
        {
            get => m_QstnNo;
            set => m_QstnNo = value;
        }

        public ErrorField Field
        {
            get => m_Field;
            set => m_Field = value;
        }

        public string Message
        {
            get => m_Message;
            set => m_Message = value;
        }

        public int MessageNo
        {
            get => m_MessageNo;
            set => m_MessageNo = value;
        }

        public List<string> MsgParams
        {
            get => m_MsgParams;
            set => m_MsgParams = value;
        }

        /// <summary>
        /// IndexerName gives this read-only indexer the name MsgParam for languages that call it by
        /// name.
        /// </summary>
        [IndexerName("MsgParam")]
        public string this[object Index]
        {
            get
            {
                if (m_MsgParams is null)
                    return "";

                // The late-bound comparison checks Count > Index. With two parameters, Index 1
                // returns the second one and Index 2 returns "" instead of throwing; a null list
                // also yields "".
                if (Operators.ConditionalCompareObjectGreater(m_MsgParams.Count, Index, false))
                    return m_MsgParams[Conversions.ToInteger(Index)];
                else
                    return "";
            }
        }
    }
}
