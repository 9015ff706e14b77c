// Bentley.Expressions as 199's symbol provider names it: a class so marked is created once when its assembly loads.
using System;

namespace Bentley.Expressions
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class InstanceOnLoadAttribute : Attribute
    {
    }
}
