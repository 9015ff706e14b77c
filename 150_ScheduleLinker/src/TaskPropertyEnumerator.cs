// The C++ half of TaskPropertyEnumerator (not shipped): it walks the task property codes with their labels (the host's
// resource file of labels is not here, so a label is the code's name).
using System;

internal partial class TaskPropertyEnumerator
{
    public TaskPropertyEnumerator()
    {
        Reset();
    }

    public virtual bool MoveNext()
    {
        if (m_index >= (int)TaskInfoType.LAST)
            return false;
        m_index++;
        m_label = Enum.IsDefined(typeof(TaskInfoType), m_index) ? ((TaskInfoType)m_index).ToString() : "Property " + m_index;
        return true;
    }
}
