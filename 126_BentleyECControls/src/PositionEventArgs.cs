/*
 * Event data that carries one integer position, set once by the constructor and readable only
 * afterward.
 */
using System;

namespace Bentley.EC.Controls
{
    public class PositionEventArgs : EventArgs
    {

        private int m_intPosition;

        public PositionEventArgs(int aint)
        {
            m_intPosition = aint;
        }

        /// <summary>
        /// Has no setter, so a handler cannot change the position.
        /// </summary>
        public int Position
        {
            get
            {
                return m_intPosition;
            }
        }
    }
}
