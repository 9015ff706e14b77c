/*
 * Bundles an ECClass, an integer index and a removed flag, which starts false, into one mutable
 * object.
 */
using Bentley.ECObjects.Schema;


// ----------------------------------------------------------------
internal class RemoveCallbackArg
    {
    public RemoveCallbackArg (IECClass ecClass, int index)
        {
        m_class   = ecClass;
        m_index   = index;
        m_removed = false;
        }
    public IECClass m_class;
    public int      m_index;
    /// <summary>
    /// This field is public and writable, so any code holding the object can change it after
    /// construction.
    /// </summary>
    public bool     m_removed;
    };
