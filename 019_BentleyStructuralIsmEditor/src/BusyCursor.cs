using System;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Shows the wait cursor while the named operation runs; disposing it puts the previous
    /// cursor back.
    /// </summary>
    public sealed class BusyCursor : IDisposable
    {
        private readonly Cursor m_previousCursor;

        public BusyCursor(string operationName)
        {
            m_previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_previousCursor;
        }
    }
}
