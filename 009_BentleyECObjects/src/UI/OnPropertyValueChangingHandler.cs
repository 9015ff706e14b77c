using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Determines if a given IECProperty value is valid
    /// </summary>
    /// <param name="beforePropertyValue">The original property value before mutation</param>
    /// <param name="afterValue">The proposed changed value.</param>
    /// <param name="rejectionMessage">If this delegate's return is false, the message for the reason why the change was rejected.</param>
    /// <remarks>
    /// <code>true</code> if the value should be accepted; otherwise <code>false</code> if the value should be rejected.
    /// </remarks>
    public delegate bool OnPropertyValueChangingHandler(IECPropertyValue beforePropertyValue, object afterValue, ref string rejectionMessage);
    }
