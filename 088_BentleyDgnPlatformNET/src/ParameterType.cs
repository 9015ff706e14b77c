using System;
using System.ComponentModel.DataAnnotations;
using Bentley.Exceptions;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// A unit type to display and input the value as.
    /// </summary>
    /// <see cref="UnitDefinition"/>
    public enum ParameterType : int
    {
        /// <summary>
        /// Not a unit type. Used for parameters whose values are not interpreted as a unit.
        /// </summary>
        Custom = 0x00,
        /// <summary>
        /// A distance (such as meters, inches or yards). <see cref="WorkingUnit.Distance"/>
        /// </summary>
        Distance = 0x01,
        /// <summary>
        /// An angle (degrees or radians). <see cref="WorkingUnit.Angle"/>
        /// </summary>
        Angle = 0x02,
        /// <summary>
        /// Unitless double.
        /// </summary>
        Scalar = 0x03,
        /// <summary>
        /// Unitless integer.
        /// </summary>
        Integer = 0x04,
        /// <summary>
        /// True or false.
        /// </summary>
        Boolean = 0x05,
        /// <summary>
        /// An area (such as square meters or square inches). <see cref="WorkingUnit.Area"/>
        /// </summary>
        Area = 0x06,
        /// <summary>
        /// Sentinel set at 0xFF, which is 255, well outside the unit types 0 to 6.
        /// </summary>
        Unknown = 0xFF,
        }
}
