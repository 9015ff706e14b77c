/*
 * Mutable pair of values with settable First and Second. As a struct it is copied on assignment,
 * so setting a member on a copy leaves the original unchanged.
 */
namespace Bentley.DesignLinks
{
    public struct Pair<FirstType, SecondType>
    {
        private FirstType m_first;
        private SecondType m_second;

        public FirstType First
        {
            get
            {
                return m_first;
            }
            set
            {
                m_first = value;
            }
        }

        public SecondType Second
        {
            get
            {
                return m_second;
            }
            set
            {
                m_second = value;
            }
        }

        public Pair(FirstType firstValue, SecondType secondValue)
        {
            m_first = firstValue;
            m_second = secondValue;
        }
    }
}
