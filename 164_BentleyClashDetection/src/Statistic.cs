namespace Bentley.ClashDetection
{
    //----------------------------------------------------------------------------+
    //! \brief Represents statistics information over uint values.
    //----------------------------------------------------------------------------+
    public class Statistic
    {
        uint m_count;
        uint m_min;
        uint m_max;
        uint m_sum;

        //----------------------------------------------------------------------------+
        //! \brief Construct a copy of an existing statistics
        //! \param other Existing value to copy
        //----------------------------------------------------------------------------+
        public Statistic(Statistic other)
        {
            m_count = other.m_count;
            m_min = other.m_min;
            m_max = other.m_max;
            m_sum = other.m_sum;
        }

        //----------------------------------------------------------------------------+
        //! \brief Construct an empty statistics
        //----------------------------------------------------------------------------+
        public Statistic()
        {
            m_count = 0;
            // Min begins at uint.MaxValue so the first recorded value always replaces it; the Min
            // property maps this back to 0 when empty.
            m_min = uint.MaxValue;
            m_max = 0;
            m_sum = 0;
        }

        //----------------------------------------------------------------------------+
        //! \brief Record a new value to the statistics
        //----------------------------------------------------------------------------+
        public void RecordValue(uint value)
        {
            if (m_min > value)
                m_min = value;
            if (m_max < value)
                m_max = value;
            // Sum and count wrap silently past uint.MaxValue, making Sum and Avg wrong for very
            // large totals.
            m_sum += value;
            ++m_count;
        }

        //----------------------------------------------------------------------------+
        //! \brief Get sum of all recorded value
        //----------------------------------------------------------------------------+
        public uint Sum { get { return m_sum; } }

        //----------------------------------------------------------------------------+
        //! \brief Get minimum of all recorded values
        //----------------------------------------------------------------------------+
        public uint Min { get { return m_min == uint.MaxValue ? 0 : m_min; } }

        //----------------------------------------------------------------------------+
        //! \brief Get maximum of all recorded values
        //----------------------------------------------------------------------------+
        public uint Max { get { return m_max; } }

        //----------------------------------------------------------------------------+
        //! \brief Get average of all recorded values
        //----------------------------------------------------------------------------+
        public double Avg { get { uint count = m_count; return count > 0 ? (double)m_sum / (double)count : 0; } }

        //----------------------------------------------------------------------------+
        //! \brief Get count of all recorded value
        //----------------------------------------------------------------------------+
        public uint Count { get { return m_count; } }

        //----------------------------------------------------------------------------+
        //! \brief Convert statistics to string
        //! \param countPerUnit How many recorded values qualify for a unit in the resulting string
        //! \param unitLabel The label of the unit in the resulting string
        //----------------------------------------------------------------------------+
        public string ToString(uint countPerUnit, string unitLabel)
        {
            // Integer division truncates min, max and sum; with countPerUnit 10000, a min of 15999
            // shows as 1. Avg stays fractional.
            return string.Format(Utility.GetLocalizedString("Text_Statistic"),
                                 unitLabel, Min / countPerUnit, Max / countPerUnit, Sum / countPerUnit, Count, Avg / countPerUnit);
        }

        //----------------------------------------------------------------------------+
        //! \brief Convert statistics to string
        //----------------------------------------------------------------------------+
        public override string ToString()
        {
            return ToString(1, string.Empty);
        }
    }

} // namespace Bentley.ClashDetection
