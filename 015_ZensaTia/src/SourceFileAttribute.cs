using System;

// The wrapper generator's marker naming the template a generated class came from
// (Bentley.Structural.Ism.Api.5.0.com.cs names it through its only other using, RenvaLia).
namespace RenvaLia
{
    /// <summary>
    /// Names the generator template that a wrapper class was generated from; it has no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
    public sealed class SourceFileAttribute : Attribute
    {
        public SourceFileAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
