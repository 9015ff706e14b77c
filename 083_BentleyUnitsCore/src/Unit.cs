namespace Bentley.Units.Core
    {
    public class Unit { public class ConversionException : System.Exception { public ConversionException(string m):base(m){} } }
    public class UnitSystem { public UnitSystem(string n){} public string Name; }
    }
