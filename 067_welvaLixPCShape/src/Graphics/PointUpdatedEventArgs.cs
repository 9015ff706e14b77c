/*
 * Packages one coordinate update as event data: a name and a double value that the constructor
 * sets once and that are readable afterwards only through getters.
 */
using System;

namespace welvaLix.PC.Shape.Graphics
{
    public class PointUpdatedEventArgs : EventArgs
    {
        private string m_CoordName;

        public string CoordName
        {
            get
            {
                return m_CoordName;
            }
        }

        private double m_CoordValue;

        public double CoordValue
        {
            get
            {
                return m_CoordValue;
            }
        }

        public PointUpdatedEventArgs(string Name, double Value)
        {
            m_CoordName = Name;
            m_CoordValue = Value;
        }
    }
}
