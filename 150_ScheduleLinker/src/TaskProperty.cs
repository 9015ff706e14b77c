/*
 * TaskPropertyReplacement pairs a name with a TaskInfoType and exposes the value as the enum, as
 * an int and as a decimal string. TaskPropertyEnumerator builds each Current on demand from its
 * label and its integer index cast to TaskInfoType. Reset sets the index to -1. Disposing the
 * enumerator closes its resource file handle when that handle is nonzero.
 */
using System;
using System.Collections.Generic;

using Bentley.Ustn;
using Bentley.ScheduleLinker; 

internal struct TaskPropertyReplacement
{
    public string  Name
    {
        get {return m_name;}
    }
    
    public int IntValue
    {
        get {return (int)m_value;}
    }

    public TaskInfoType EnumValue
    {
        get { return m_value; }
    }

    /// <summary>
    /// The numeric code of the task property as a string.
    /// </summary>
    public string CodeSnippet
    {
        get
        {
            TaskInfoType roleType = m_value;

            // For example, a value whose integer code is 3 gives "3".
            string code = Convert.ToString((int)roleType);
            return code;
        }
    }

    public TaskPropertyReplacement (string name, TaskInfoType value)
    {
        m_name = name;
        m_value = value;
    }

    private string m_name;
    private TaskInfoType m_value;
}

internal partial class TaskPropertyEnumerator : IEnumerator<TaskPropertyReplacement>, IDisposable
{
    private void FreeResources(bool properlyDisposed)
    {
        uint rscFileHandle = m_rscFileHandle;

        // A handle of zero means there is no file to close.
        if (0 != rscFileHandle)
            Module1.mdlResource_closeFile(rscFileHandle);
    }

    #region IDisposable Members

    protected virtual void Dispose(bool properlyDisposed)
    {
        if (properlyDisposed)
            this.FreeResources(/*properlyDisposed:*/true);
        else
            this.FreeResources(/*properlyDisposed:*/false);
    }

    public void Dispose()
    {
        this.Dispose(/*properlyDisposed:*/true);
        // No need to finalize since we're disposed correctly.
        GC.SuppressFinalize(this);
    }

    #endregion

    #region IEnumerator<TaskPropertyReplacement> Members

    public virtual void Reset()
    {
        // An index of -1 places the enumerator before the first element, as IEnumerator requires
        // after Reset.
        m_index = -1;
    }

    #endregion

    #region IEnumerator Members

    object System.Collections.IEnumerator.Current
    {
        get { return this.Current; }
    }

    public virtual TaskPropertyReplacement Current
    {
        get
        {
            // A new struct is made on each access. If Current is read right after Reset, it gets
            // the label paired with TaskInfoType value -1.
            TaskPropertyReplacement replacement = new TaskPropertyReplacement(m_label, (TaskInfoType)m_index);

            return replacement;
        }
    }

    #endregion

    private int m_index;
    private uint m_rscFileHandle;
    private string m_label;

}
