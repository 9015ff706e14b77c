using System.Collections.Generic;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// The parameterData class holds all the parameter data.
    /// </summary>
    public class ParameterData
    {
        /// <summary>
        /// Keys are written directly before their values, so each key must already include its
        /// output prefix.
        /// </summary>
        public Dictionary<string, string> _TextParameters { get; set; }

        public Dictionary<string, double> _NumericParameters { get; set; }

        /// <summary>
        /// Both dictionaries start empty so Write can iterate without null checks.
        /// </summary>
        public ParameterData()
        {
            _TextParameters = new Dictionary<string, string>();
            _NumericParameters = new Dictionary<string, double>();
        }
    }
}
