/*
 * Writes a profile block to a stream: a [[PRF]] line, then one [PRF] line, then a blank line. The
 * [PRF] line lists each text parameter as key:value and each numeric parameter as its key followed
 * by the value formatted to the requested decimal places. When both parameter collections are
 * empty, nothing is written.
 */
using TALLENEX.StruCam;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace ObteVel.EntityClasses
{
    public class FeniceProfile : ParameterData, Interfaces.IOutput
    {
        public void Write(StreamWriter streamOutputFile, int numberOfDecimalPlaces)
        {
            if (_TextParameters.Keys.Count == 0 && _NumericParameters.Keys.Count == 0)
                return;


            streamOutputFile.WriteLine("[[PRF]]");

            var sb = new StringBuilder("[PRF]  ");

            foreach (KeyValuePair<string, string> t in _TextParameters)
            {
                sb.AppendFormat("{0}:{1} ", t.Key, t.Value);
            }

            foreach (KeyValuePair<string, double> t in _NumericParameters)
            {
                string s = Format.DblToString(t.Value, 0, ' ', numberOfDecimalPlaces);
                sb.AppendFormat("{0}{1} ", t.Key, s);
            }

            streamOutputFile.WriteLine(sb.ToString());
            streamOutputFile.WriteLine();
        }

    }
}
