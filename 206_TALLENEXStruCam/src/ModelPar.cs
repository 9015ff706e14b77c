namespace TALLENEX.StruCam
{
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// A class to manipulate and process the model.par files
    /// produced by Advance steel.
    /// </summary>
    public class ModelPar
    {
        /// <summary>
        /// The Constant string to identify a non-found parameter.
        /// </summary>
        private const string NOTFOUND = "#NOTFOUND#";

        /// <summary>
        /// The Model par file name.
        /// </summary>
        public readonly string MODELPARFILENAME = string.Concat(Path.DirectorySeparatorChar, "par", Path.DirectorySeparatorChar, "model.par");

        /// <summary>
        /// The source folder (advance project).
        /// </summary>
        private string mSourceFile;

        /// <summary>
        /// The loaded model parameter file
        /// </summary>
        private ParData mModelParData;

        /// <summary>
        /// The contract from the model.par
        /// </summary>
        private string mContract;

        /// <summary>
        /// The FeedData.par folder
        /// </summary>
        private string mFeed;

        /// <summary>
        /// True= the model.par units are metric.
        /// </summary>
        private bool mbMetric;

        /// <summary>
        /// The desired imperial precision
        /// </summary>
        private int mImperialPrecision;

        /// <summary>
        /// The flattext attribute of a part to give some meaning to 1 or 2 mark holes
        /// </summary>
        private string mFlatText;

        /// <summary>
        /// The DataSet folder to filter out piece marks in a user program
        /// </summary>
        private string mDataSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelPar" /> class.
        /// </summary>
        /// <param name="strModelFile">The string model file.</param>
        public ModelPar(string strModelFile)
        {
            // Read appends the par folder and file name directly to this path.
            mSourceFile = strModelFile;
        }

        /// <summary>
        /// Gets or sets the imperial precision setting.
        /// </summary>
        /// <value>The imperial precision.</value>
        public int ImperialPrecision
        {
            get
            {
                return mImperialPrecision;
            }

            set
            {
                switch (value)
                {
                    case 16:
                    case 32:
                    case 64:
                        mImperialPrecision = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the contract under which the steel framework was built
        /// </summary>
        /// <value>The contract.</value>
        public string Contract
        {
            get
            {
                return mContract;
            }

            set
            {
                mContract = value;
            }
        }

        /// <summary>
        /// Gets or sets the feed folder, which is used to determine hole diameters, punching,DSTV, ESTEC, DXF etc configurations
        /// </summary>
        /// <value>The feed.</value>
        public string Feed
        {
            get
            {
                return mFeed;
            }

            set
            {
                mFeed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [metric].
        /// </summary>
        /// <value><c>true</c> if metric; otherwise, <c>false</c>.</value>
        public bool Metric
        {
            get
            {
                return mbMetric;
            }

            set
            {
                mbMetric = value;
            }
        }

        /// <summary>
        /// Gets or sets the flat text attribute used to extract marks on different holes.
        /// </summary>
        /// <value>The flat text.</value>
        public string FlatText
        {
            get
            {
                return mFlatText;
            }

            set
            {
                mFlatText = value;
            }
        }

        /// <summary>
        /// Gets or sets the DataSet, used to filter out marks depending on user program (DataSet folder)
        /// </summary>
        /// <value>The data set.</value>
        public string DataSet
        {
            get
            {
                return mDataSet;
            }

            set
            {
                mDataSet = value;
            }
        }

        /// <summary>
        /// Reads the model par file and applies its settings.
        /// </summary>
        public void Read()
        {
            // Lines end at '*' and a name is split from its value at '='. LineEndMarker must be
            // true for the '*' to be applied.
            mModelParData = new ParData(mSourceFile + MODELPARFILENAME)
            {
                LineEnd = '*',
                ParameterSeparator = '=',
                LineEndMarker = true,
            };

            // The result of Load is not checked. A missing file leaves every lookup empty, and
            // each setting below keeps its current value.
            mModelParData.Load();

            var strUnits = mModelParData.GetParameterValue("%UNITS");

            // A missing value leaves Metric unchanged. Any non-empty value other than METRIC, in
            // any case, means imperial.
            if (!string.IsNullOrEmpty(strUnits))
            {
                if (strUnits.Equals("METRIC", StringComparison.OrdinalIgnoreCase))
                {
                    Metric = true;
                }
                else
                {
                    Metric = false;
                }
            }

            var dataSet = mModelParData.GetParameterValue("%DATASET");

            if (!string.IsNullOrEmpty(dataSet))
            {
                DataSet = dataSet;
            }

            var imperialPrecision = mModelParData.GetParameterValue("%IMPREC");

            // For "1/16", the index is 1 and the length is 4, so the substring starts at 4 - 1 - 1
            // = 2 and gives "16". An empty value yields an empty substring, the parse fails, and
            // the precision is unchanged. A parsed number other than 16, 32 or 64 makes the setter
            // throw out of Read.
            var unitDivisionIndex = imperialPrecision.IndexOf('/');
            
            if (int.TryParse(imperialPrecision.Substring(imperialPrecision.Length - unitDivisionIndex - 1), NumberStyles.Any, CultureInfo.InvariantCulture, out int retVal))
            {
                ImperialPrecision = retVal;
            }

            var flatText = mModelParData.GetParameterValue("%FLATEXT");

            if (!string.IsNullOrEmpty(flatText))
            {
                FlatText = flatText;
            }

            var contract = mModelParData.GetParameterValue("%CONTRACT");

            // A missing contract leaves the current Contract in place.
            if (!string.IsNullOrEmpty(contract))
            {
                Contract = contract;
            }
        }
    }
}
