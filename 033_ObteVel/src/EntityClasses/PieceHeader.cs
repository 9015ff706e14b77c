/*
 * Writes a piece's header block: a [HEAD] line carrying the C, D and N text parameters, an
 * optional line with the other text parameters, a numeric line and an integer line. When an
 * off-load code is set, an SCA line follows. The numeric and integer lines are written even when
 * they are empty.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using ObteVel.Interfaces;
using TALLENEX.StruCam;

namespace ObteVel.EntityClasses
{
    public class PieceHeader : ParameterData, IOutput
    {
        public Dictionary<string, int> _IntegerParameters { get; set; }

        public string OffLoadCode { get; set; }

        public PieceHeader()
        {
            _IntegerParameters = new Dictionary<string, int>();
        }

        public void Write(StreamWriter streamOutputFile, int numberOfDecimalPlaces)
        {
            StringBuilder headLine = new StringBuilder("[HEAD]   ");
            StringBuilder parameters = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in _TextParameters)
            {
                // Key matching is case-sensitive. For text parameters {C:"A", X:"B"} the output is
                // "[HEAD]   C:A " followed by "X:B ".
                if (pair.Key == "C" || pair.Key == "D" || pair.Key == "N")
                {
                    headLine.AppendFormat("{0}:{1} ", pair.Key, pair.Value);
                }
                else
                {
                    parameters.AppendFormat("{0}:{1} ", pair.Key, pair.Value);
                }
            }
            streamOutputFile.WriteLine(headLine.ToString());
            if (!string.IsNullOrEmpty(parameters.ToString()))
            {
                streamOutputFile.WriteLine(parameters.ToString());
            }

            // The same builder is reused for the numeric line, so it must be cleared after the
            // text parameters are written.
            parameters.Clear();
            foreach (KeyValuePair<string, double> pair in _NumericParameters)
            {
                string strPairValue = Format.DblToString(pair.Value, 0, ' ', numberOfDecimalPlaces);
                parameters.AppendFormat("{0}{1} ", pair.Key, strPairValue);
            }
            streamOutputFile.WriteLine(parameters.ToString());

            StringBuilder integerParameters = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in _IntegerParameters)
            {
                integerParameters.AppendFormat("{0}{1} ", pair.Key, pair.Value);
            }
            streamOutputFile.WriteLine(integerParameters.ToString());

            if (!string.IsNullOrEmpty(this.OffLoadCode))
            {
                // The code is appended straight after SCA, so a code of 12 gives SCA12.
                streamOutputFile.WriteLine("SCA" + this.OffLoadCode);
            }
        }
    }
}
