using System;
using System.IO;
using System.Linq;
using ObteVel.Interfaces;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// A macro of a piece: its full name (type, piece end and group, e.g. "NDI01") and its
    /// numeric parameters, written as one macro line.
    /// </summary>
    public class FeniceMacro : ParameterData, IOutput
    {
        public string _MacroName { get; set; }

        /// <summary>
        /// Writes "MAC:" and the name, then each parameter as key and value; macro lines always
        /// use two decimals.
        /// </summary>
        public void Write(StreamWriter streamOutput, int numberOfDecimalPlaces)
        {
            var parameters = _NumericParameters.Select(p => Tuple.Create(p.Key, p.Value)).ToList();
            streamOutput.WriteLine(new Macro(_MacroName, Macro.PieceEnd.NotSet, string.Empty, parameters).ToString());
        }
    }
}
