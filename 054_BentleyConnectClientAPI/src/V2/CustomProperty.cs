using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V2.Interface;

namespace Bentley.Connect.Client.API.V2
{
    /// <summary>
    /// Provides a custom property of a document.
    /// </summary>
    [ComVisible(true)]
	[Guid("3d02486f-2023-4c5a-819f-9d0ff86746d9")]
	[ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V2.CustomProperty")]
    public class CustomProperty : Bentley.Connect.Client.API.V2.Interface.ICustomProperty
    {

 
        /// <summary>
        /// Property Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Property Value
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Property Deleted Flag
        /// </summary>
        public bool Deleted { get; set; }

    
    }

}
