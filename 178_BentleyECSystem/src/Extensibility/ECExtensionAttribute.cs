using System;
namespace Bentley.ECSystem.Extensibility
{
    /// <summary>
    /// This attribute must be placed on any extension class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public partial class ECExtensionAttribute : System.Attribute
    {
    }
}
