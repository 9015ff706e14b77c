using System.Collections.Generic;
using System.IO;
using ObteVel.EntityClasses;

namespace FeniceWriter
{
    /// <summary>The pieces of one FENICE file.</summary>
    public class FeniceData
    {
        public List<FenicePiece> Pieces { get; } = new List<FenicePiece>();
    }

    /// <summary>What a FENICE file holds besides the pieces' own data.</summary>
    public class FeniceOutputOptions
    {
        /// <summary>Whether the pieces' macro lines are written; off by default.</summary>
        public bool OutputMacros { get; set; }

        /// <summary>Decimal places of the numbers written.</summary>
        public int NumberOfDecimalPlaces { get; set; } = 2;
    }

    /// <summary>
    /// Writes FENICE files: a [[PCS]] block per piece. A piece header without a contract (C) or
    /// name (N) gets the contract and name the writer was made with.
    /// </summary>
    public class FeniceWriter
    {
        private readonly FeniceData mData;
        private readonly string mContract;
        private readonly string mName;
        private readonly FeniceOutputOptions mOptions;

        public FeniceWriter(FeniceData data, string contract, string name, FeniceOutputOptions options)
        {
            mData = data;
            mContract = contract;
            mName = name;
            mOptions = options ?? new FeniceOutputOptions();
        }

        public void Output(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                foreach (FenicePiece piece in mData.Pieces)
                {
                    if (!piece.Header._TextParameters.ContainsKey("C"))
                    {
                        piece.Header._TextParameters["C"] = mContract;
                    }

                    if (!piece.Header._TextParameters.ContainsKey("N"))
                    {
                        piece.Header._TextParameters["N"] = mName;
                    }

                    List<FeniceMacro> macros = piece.Macros;
                    if (!mOptions.OutputMacros)
                    {
                        piece.Macros = new List<FeniceMacro>();
                    }

                    writer.WriteLine("[[PCS]]");
                    piece.Write(writer, mOptions.NumberOfDecimalPlaces);
                    piece.Macros = macros;
                }
            }
        }
    }
}
