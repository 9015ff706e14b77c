using System;
using Bentley.ECObjects.Schema;

/// <summary>
/// IDisposable implementation for making a specific ECProperty non-ReadOnly while this object is in context and restoring the ReadOnly flag on Dispose
/// </summary>
internal class EditReadOnlyProperty : IDisposable
    {
    IECProperty     m_property = null;
    bool            m_readOnly = false;

    /// <summary>
    /// Runs from both Dispose and the finalizer. properlyDisposed has no effect, so cleanup is the
    /// same on either path.
    /// </summary>
    private void EndEdit (bool properlyDisposed)
        {
        if (m_readOnly)
            {
            m_property.IsReadOnly = true;
            }
        }

    /// <summary>
    /// A null property is kept but never touched. The read-only flag is cleared only if it was set,
    /// so Dispose restores only what this constructor changed.
    /// </summary>
    public EditReadOnlyProperty  (IECProperty ecProperty)
        {
        // even if something goes wrong assigning we don't want to try and reset this in dispose
        m_property = ecProperty;
        m_readOnly = false;

        if (null != ecProperty)
            {
            if (m_property.IsReadOnly)
                {
                m_readOnly = true;
                m_property.IsReadOnly = false;
                }
            }
        }

    #region IDisposable members
    ~EditReadOnlyProperty()
        {
        EndEdit (false);
        }

    protected virtual void Dispose(bool bDispose)
        {
        if(bDispose)
            EndEdit (true);
        else
            EndEdit (false);
        }

    /// <summary>
    /// IDisposable implementation.
    /// </summary>
    public void Dispose()
        {
        Dispose (true);
        // Read-only has already been restored, so the finalizer is skipped to avoid a second
        // restore.
        GC.SuppressFinalize (this);
        }
    #endregion
    }
