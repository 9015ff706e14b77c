/*
 * Mutable holder that pairs a display unit with a format string and a format key. It applies no
 * checks, so any property may be null until a caller sets it.
 */
using System;

namespace Bentley.Units.Core
{
    public class DisplayUnitSpecification
    {
        public String DisplayFormatString
        {
            get { return m_displayFormatString; }
            set { m_displayFormatString = value; }
        }

        public String DisplayFormatKey
        {
            get { return m_displayFormatKey; }
            set { m_displayFormatKey = value; }
        }



        public Unit DisplayUnit
        {
            get { return m_displaUnit; }
            set { m_displaUnit = value; }
        }


        private String m_displayFormatString;
        private String m_displayFormatKey;
        private Unit m_displaUnit;
    }
}
