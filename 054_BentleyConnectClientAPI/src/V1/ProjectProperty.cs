/*
 * Settable data class behind IProjectProperty; COM clients reach only the interface getters
 * because no class interface is generated, while .NET code can fill the setters.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V1
{
    [ComVisible(true), Guid("E7C303F7-7E59-418E-8D70-63D0C787A6F7"), ClassInterface(ClassInterfaceType.None), ProgId("API.V1.ProjectProperty")]
    public class ProjectProperty : IProjectProperty
    {
        public String Key { get; set; }

        public String Name { get; set; }

        public String Value { get; set; }

        public Boolean Display { get; set; }
    }
}
