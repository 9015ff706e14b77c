namespace Bentley.Remoting {
    using System;
    
    
    /// <summary>
    /// <para>Implemented by remoteable objects to expose the System.MarshalByRefObject behind them.</para></summary>
    public interface IRemoteable {
        
        /// <summary>
        /// <para>This method should return exactly the same thing (the remote object itself (not the interface))
        ///every single time.</para>
        ///</summary>
        /// <returns>
        /// 	<para>Returns the MarshalByRefObject of the calling object.</para>
        /// </returns>
        System.MarshalByRefObject GetMarshalByRefObject();
    }
}
