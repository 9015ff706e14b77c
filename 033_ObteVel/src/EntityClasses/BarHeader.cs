/*
 * Writes the opening of a bar block: the [[BAR]] and [HEAD] markers, then one line of text
 * parameters, one line of numeric parameters and the additional-parameters line.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ObteVel.Interfaces;

namespace ObteVel.EntityClasses
{
    public class BarHeader : ParameterData, IOutput
    {
        public string AdditionalParameters { get; set; }

        public void Write(StreamWriter streamOutput, int numberOfDecimalPlaces)
        {
            streamOutput.WriteLine("[[BAR]]");
            streamOutput.WriteLine("[HEAD]");

            StringBuilder textParameters = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in _TextParameters)
            {
                textParameters.AppendFormat("{0}:{1} ", pair.Key, pair.Value);
            }
            streamOutput.WriteLine(textParameters.ToString());

            StringBuilder numericParameters = new StringBuilder();
            foreach (KeyValuePair<string, double> pair in _NumericParameters)
            {
                // Key and value are joined with no separator, so key L with value 6000 gives
                // L6000, using the double's default string form. Each entry ends with a space, and
                // an empty dictionary still writes an empty line.
                numericParameters.AppendFormat("{0}{1} ", pair.Key, pair.Value);
            }
            streamOutput.WriteLine(numericParameters.ToString());
            streamOutput.WriteLine(AdditionalParameters);
        }
    }
}
