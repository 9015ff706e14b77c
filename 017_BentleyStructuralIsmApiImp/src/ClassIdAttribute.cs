using System;

namespace Bentley.Structural.Ism.Api
{
    /// <summary>
    /// Ties an implementation class to its ISM object type: the type's number, its class name and the API interface it is handed out as.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ClassIdAttribute : Attribute
    {
        public ClassIdAttribute(int classId, string className, Type interfaceType)
        {
            ClassId = classId;
            ClassName = className;
            InterfaceType = interfaceType;
        }

        public int ClassId { get; }

        public string ClassName { get; }

        public Type InterfaceType { get; }
    }
}
