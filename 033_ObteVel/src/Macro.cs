/*
 * Represents one macro call and renders it as a text line. ToString writes MAC: followed by the
 * macro name, the Description of the piece end and the group code, run together with no spaces.
 * Each parameter is then appended as a space, its name and its value formatted to two decimal
 * places.
 */
using System;
using ObteVel.Helper;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using TALLENEX.StruCam;


namespace ObteVel
{
    public class Macro
    {
        public enum PieceEnd
        {
            [Description("I")]
            Initial,
            [Description("F")]
            Final,
            [Description("M")]
            Middle,
            NotSet,
        }

        public string MacroName { get; set; }
        public string GroupCode { get; set; }
        public PieceEnd EndOfPiece { get; set; }

        private readonly List<Tuple<string, double>> _parameterData;

        /// <summary>
        /// The group code is taken from the postfix argument, and the parameter list is stored as
        /// the same list object, so later changes made through the caller's list show up in
        /// ToString.
        /// </summary>
        public Macro(string name, PieceEnd end, string postfix, List<Tuple<string, double>> parameters)
        {
            MacroName = name;
            EndOfPiece = end;
            GroupCode = postfix;
            _parameterData = parameters;

        }

        string CreateMacroName()
        {
            string prefix = MacroName;
            string piecepostion = Utility.GetDescription(EndOfPiece);
            string eleNum = GroupCode;
            // Example: name "NOT", end Initial (Description "I") and group code "1" give "NOTI1".
            string macroName = prefix + piecepostion + eleNum;
            return macroName;
        }


        public override string ToString()
        {
            var sb = new StringBuilder("MAC:" + CreateMacroName());
            // Parameters are written in list order, each with no separator between its name and
            // its value.
            foreach (Tuple<string, double> t in _parameterData)
            {
                string paramValue = Format.DblToString(t.Item2, 0, ' ', 2);
                sb.Append(" " + t.Item1 + paramValue);
            }

            return sb.ToString();
        }

    }
}
