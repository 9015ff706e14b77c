using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Expressions;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// This delegate type definition is called when a special lightweight object is encountered that needs to have its
    /// value 
    /// </summary>
    /// <param name="lightweightPropertyValue"></param>
    /// <returns></returns>
    public delegate IECPropertyValue GetHeavyweightPropertyValue(IECPropertyValue lightweightPropertyValue);
    }
