/*
 * Writes a piece's parameters on one line. Text entries come first as key:value, then numeric
 * entries as the key followed by the value formatted to the requested decimal places, then integer
 * entries as key followed by value. The base constructor creates the text and numeric dictionaries
 * and this one adds the integer dictionary, so all three start non-null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using TALLENEX.StruCam;
using ObteVel.Interfaces;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// The pieceBarData class holds the text, numeric and integer parameters
    /// of a piece, written out as a single line.
    /// </summary>
    public class PieceBarData : ParameterData, IOutput
    {
        public Dictionary<string, int> _IntegerParameters { get; set; }

        public PieceBarData()
        {
            _IntegerParameters = new Dictionary<string, int>();
        }

        public void Write(StreamWriter streamOutput, int numberOfDecimalPlaces)
        {
            var strbld = new StringBuilder();
            foreach (var pair in _TextParameters)
            {
                strbld.AppendFormat("{0}:{1} ", pair.Key, pair.Value);
            }

            foreach (var pair in _NumericParameters)
            {
                var pairValue = Format.DblToString(pair.Value, 0, ' ', numberOfDecimalPlaces);
                strbld.AppendFormat("{0}{1} ", pair.Key, pairValue);
            }

            foreach (var pair in _IntegerParameters)
            {
                strbld.AppendFormat("{0}{1} ", pair.Key, pair.Value);
            }

            // Every entry ends with a space, so a non-empty line has a trailing space; with no
            // entries, an empty line is still written.
            streamOutput.WriteLine(strbld.ToString());
        }
    }
}
