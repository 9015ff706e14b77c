using System;
using System.Text.RegularExpressions;
using System.Globalization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Holds the lower and upper limit of a relationship end. Unbounded is stored as Int32.MaxValue
    /// and written as "N".
    /// </summary>
    public class RelationshipCardinality : IECRelationshipCardinality
        {
        private int m_lowerLimit;
        private int m_upperLimit;

        /// <summary>
        /// The value returned by UpperLimit method when the upper limit is unbounded.
        /// </summary>
        public const Int32 Unbounded = Int32.MaxValue;
        private const string UnboundedAsString = "N";
        /// <summary>
        /// These shared instances are returned by Parse for the four standard pairs, so parsing
        /// "(0,1)" twice yields the same object. They are safe to share because the limits have no
        /// setters.
        /// </summary>
        private static RelationshipCardinality s_zeroOneCardinality = new RelationshipCardinality(StandardCardinality.ZeroOne);
        private static RelationshipCardinality s_zeroManyCardinality = new RelationshipCardinality(StandardCardinality.ZeroMany);
        private static RelationshipCardinality s_oneOneCardinality = new RelationshipCardinality(StandardCardinality.OneOne);
        private static RelationshipCardinality s_oneManyCardinality = new RelationshipCardinality(StandardCardinality.OneMany);

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipCardinality"/> class.
        /// </summary>
        public RelationshipCardinality()
            {
            m_lowerLimit = 0;
            m_upperLimit = 1;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipCardinality"/> class.
        /// </summary>
        /// <param name="lowerLimit">The lower limit.</param>
        /// <param name="upperLimit">The upper limit.</param>
        public RelationshipCardinality(int lowerLimit, int upperLimit)
            {
            // These checks reject limits such as (2,1), (-1,3) and (0,0). An upper limit of 0 is
            // always invalid.
            if (lowerLimit > upperLimit)
                {
                throw new ECObjectsException.ArgumentError("Cardinality's upper limit must be greater or equal to lower limit.");
                }
            if (lowerLimit < 0)
                {
                throw new ECObjectsException.ArgumentError("Cardinality's lower limit must be greater or equal to 0.");
                }
            if (upperLimit <= 0)
                {
                throw new ECObjectsException.ArgumentError("Cardinality's upper limit must be greater than 0.");
                }
            m_lowerLimit = lowerLimit;
            m_upperLimit = upperLimit;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipCardinality"/> class.
        /// </summary>
        /// <param name="standardCardinality">The standard cardinality.</param>
        public RelationshipCardinality(StandardCardinality standardCardinality)
            {
            // An undefined enum value matches no case and leaves both limits at 0, which the other
            // constructor would reject.
            switch (standardCardinality)
                {
                case StandardCardinality.ZeroOne:
                    m_lowerLimit = 0;
                    m_upperLimit = 1;
                    break;
                case StandardCardinality.OneMany:
                    m_lowerLimit = 1;
                    m_upperLimit = Unbounded;
                    break;
                case StandardCardinality.ZeroMany:
                    m_lowerLimit = 0;
                    m_upperLimit = Unbounded;
                    break;
                case StandardCardinality.OneOne:
                    m_lowerLimit = 1;
                    m_upperLimit = 1;
                    break;
                }
            }

        /// <summary>
        /// Parses the specified cardinality string and returns a RelationshipCardinality.
        /// </summary>
        /// <param name="cardinality">Cardinality as a string.</param>
        /// <returns>
        /// A new RelationshipCardinality that was created from the specified <paramref name="cardinality"/> string.
        /// </returns>
        public static RelationshipCardinality Parse (string cardinality)
            {
            return Parse(cardinality, null, null);
            }

        /// <summary>
        /// Parses the specified cardinality string and returns a RelationshipCardinality.
        /// </summary>
        /// <param name="cardinality">Cardinality as a string.</param>
        /// <param name="className">Name of the class.  This is used to log 'legacy cardinality' messages.  Can be null.</param>
        /// <param name="schemaName">Name of the schema.  This is used to log 'legacy cardinality' messages.  Can be null.</param>
        /// <returns>A new RelationshipCardinality that was created from the specified <paramref name="cardinality"/> string.</returns>
        public static RelationshipCardinality Parse (string cardinality, string className, string schemaName)
            {
            if (cardinality == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "cardinality");

            // All spaces are removed before matching, so " ( 0 , N ) " parses like "(0,N)".
            string value = cardinality.Replace(" ", "");

            // build a postfix that can give us context on the messages we generate for older schemas that are not properly cardinality
            string contextMessage = "";
            if (!string.IsNullOrEmpty(className))
                contextMessage = " on RelationshipClass " + className;
            if (!string.IsNullOrEmpty(schemaName))
                contextMessage += " in schema " + schemaName;

            switch (value)
                {
                // A bare "1" means (1,1), not (0,1) as the general single-number rule below would
                // give.
                case "1":
                    // There is a lot of data in our system that has cardinality 1 (meaning 1..1) so we are going to be a little forgiving here
                    ECObjects.Logger.debug("Legacy cardinality of '1' interpreted as '(1,1)'" + contextMessage);
                    return OneOne;
                case "N":
                case "n":
                case "Unbounded":
                case "UNBOUNDED":
                case "unbounded":
                    ECObjects.Logger.debug("Legacy cardinality of '" + cardinality + "' interpreted as '(0,n)'" + contextMessage);
                    return ZeroMany;
                default:
                    // A bare integer is read as (0,limit). For example, "5" becomes (0,5), but "1"
                    // was already handled above.
                    if (!value.StartsWith("(", StringComparison.OrdinalIgnoreCase))
                        {
                        // Support legacy cardinality values which were just a single upper limit integer where the lower limit was assumed to be 0.
                        short limit = 0;
                        // The value is parsed as Int16, so a bare number above 32767 is treated as
                        // invalid. A bare "0" reaches the constructor and throws because its upper
                        // limit is 0.
                        if (Int16.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out limit))
                            {
                            ECObjects.Logger.debug("Legacy cardinality of '" + limit + "' interpreted as '(0," + limit +")'" + contextMessage);
                            return new RelationshipCardinality(0, limit);
                            }

                        throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("Cardinality string 'cardinality='\"" + value + "\" is invalid."));
                        }
                    // Strings that start with "(" fall through to the regex parse.
                    break;
                }

            Match m = s_cardinalityFormat.Match(value);

            if (!m.Success)
                throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("Cardinality string 'cardinality='\"" + value + "\" is invalid."));

            string lowerLimitAsString = m.Groups["LowerLimit"].ToString();
            string upperLimitAsString = m.Groups["UpperLimit"].ToString();

            // The regex guarantees digits here, but a value past Int32.MaxValue makes Convert
            // throw OverflowException.
            int lowerLimit = Convert.ToInt32(lowerLimitAsString, CultureInfo.InvariantCulture);

            int upperLimit;
            // "n" and "N" are both read as unbounded because both sides are upper-cased before
            // comparing.
            if (upperLimitAsString.ToUpper(CultureInfo.InvariantCulture) != UnboundedAsString.ToUpper(CultureInfo.InvariantCulture))
                {
                upperLimit = Convert.ToInt32(upperLimitAsString, CultureInfo.InvariantCulture);
                // Unlike the constructor, this path does not check for an upper limit of 0, so
                // "(0,0)" produces a cardinality with an upper limit of 0.
                if (lowerLimit > upperLimit)
                    {
                    throw new ECObjectsException.ArgumentError("Cardinality's upper limit must be greater or equal to lower limit.");
                    }
                }
            else
                {
                upperLimit = Unbounded;
                }

            // check to see if this is one of the '4 standards'.  If so, return shared instance of that standard.
            if (lowerLimit == 0 && upperLimit == 1)
                return ZeroOne;
            else if (lowerLimit == 0 && upperLimit == Unbounded)
                return ZeroMany;
            else if (lowerLimit == 1 && upperLimit == 1)
                return OneOne;
            else if (lowerLimit == 1 && upperLimit == Unbounded)
                return OneMany;

            return new RelationshipCardinality(lowerLimit, upperLimit);
            }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString ()
            {
            string upperLimitAsString;
            if (this.m_upperLimit == Unbounded)
                {
                // Writing unbounded as "N" lets Parse read the output back. For example,
                // (1,Int32.MaxValue) is written as "(1,N)".
                upperLimitAsString = UnboundedAsString;
                }
            else
                {
                upperLimitAsString = this.m_upperLimit.ToString(CultureInfo.InvariantCulture);
                }

            string cardinality = "(" + this.m_lowerLimit + "," + upperLimitAsString + ")";

            return cardinality;
            }

        /// <summary>
        /// Gets the lower limit cardinality of the instance.
        /// </summary>
        /// <value>The lower limit of the instance.</value>
        public int LowerLimit
            {
            get { return m_lowerLimit; }
            }

        /// <summary>
        /// Gets the upper limit cardinality of the instance.
        /// </summary>
        /// <value>The upper limit of the instance.</value>
        public int UpperLimit
            {
            get { return m_upperLimit; }
            }

        /// <summary>
        /// Returns true if the UpperLimit is equal to Unbounded.
        /// </summary>
        /// <returns>True if the upper limit is unbounded; otherwise, false.</returns>
        public bool IsUpperLimitUnbounded ()
            {
            if (this.UpperLimit == Unbounded)
                return true;
            return false;
            }

        /// <summary>
        /// Gets a Cardinality with (0,1).
        /// </summary>
        /// <value>The zero one.</value>
        public static RelationshipCardinality ZeroOne
            {
            get { return s_zeroOneCardinality; }
            }

        /// <summary>
        /// Gets a Cardinality with (0,N).
        /// </summary>
        /// <value>The zero many.</value>
        public static RelationshipCardinality ZeroMany
            {
            get { return s_zeroManyCardinality; }
            }

        /// <summary>
        /// Gets a Cardinality with (1,1).
        /// </summary>
        /// <value>The one one.</value>
        public static RelationshipCardinality OneOne
            {
            get { return s_oneOneCardinality; }
            }

        /// <summary>
        /// Gets a Cardinality with (1,N).
        /// </summary>
        /// <value>The one many.</value>
        public static RelationshipCardinality OneMany
            {
            get { return s_oneManyCardinality; }
            }

        /// <summary>
        /// Gets the default cardinality.  Per the schema spec the default cardinality is (0,1).
        /// </summary>
        /// <value>The cardinality that indicates (0,1).</value>
        public static RelationshipCardinality DefaultCardinality
            {
            get { return s_zeroOneCardinality; }
            }

        /// <summary>
        /// The pattern accepts only unsigned digits and "n" or "N" for the upper limit. It is not
        /// anchored, so text around a valid "(a,b)" still matches.
        /// </summary>
        static Regex s_cardinalityFormat = new Regex(@"\((?<LowerLimit>[0-9]+),(?<UpperLimit>[0-9]+|n|N)\)");
        }
    }
