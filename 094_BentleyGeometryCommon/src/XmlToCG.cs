/*
 * Rebuilds geometry objects from an XML element tree, using one XmlReader held in mReader.
 * ReadIGeometry looks up the current element name in a table of per-element readers. Each reader
 * steps inside its element, takes child fields in any order, skips unknown children and consumes
 * the closing tag. It then either calls a factory method with the collected values or fills a
 * construction object and returns its ValidateConstruction answer. Nested geometry goes through
 * RecurseToContent, which uses a supplied primary deserializer when there is one and otherwise
 * re-enters ReadIGeometry. Every reader leaves mReader just past what it consumed, and the
 * enclosing loops depend on that.
 */
using Bentley.Collections;
using System;
using System.Xml;
namespace Bentley.Geometry.Common
{
    /// <summary>
    /// The readers are static and take the instance as a parameter, so the instance carries only
    /// shared state: the reader position, the factory, the namespace flag, the extended parameters
    /// and the optional primary deserializer. Deserialize replaces mReader for the length of its
    /// call, so every read method on the instance works on the reader passed to that call.
    /// </summary>
    public class XmlToCG
    {
        /// <summary>
        /// Builds every result and construction object. All three constructors replace a null
        /// factory with Factory.DefaultFactory, so the readers dereference it without a check.
        /// </summary>
        AbstractFactory mFactory;
        /// <summary>
        /// Shared cursor for every read method, which all advance it in place. The reader-taking
        /// constructor sets it. The other two constructors leave it null until Deserialize installs
        /// a reader for one call.
        /// </summary>
        XmlReader mReader;
		/// <summary>
		/// Set only by the three-argument constructor. It is handed unchanged to
		/// mPrimaryDeserializer on every nested read.
		/// </summary>
		IExtendedParameters mExtendedParameters;
        /// <summary>
        /// When non-null, RecurseToContent hands each nested child element to this delegate instead
        /// of ReadIGeometry. Only the three-argument constructor sets it. The top-level element
        /// read by Deserialize still goes through ReadIGeometry whether or not it is set.
        /// </summary>
        D_Deserializer mPrimaryDeserializer;
		
        /// <summary>
        /// Advances one node, then MoveToContent skips whitespace, comments and processing
        /// instructions, so callers land on an element, an end tag or text. At end of input the
        /// underlying Read returns false and MoveToContent is not attempted. The container readers
        /// turn that false into a failed read.
        /// </summary>
        bool Read()
        {
            bool read = mReader.Read();
            if (read)
                mReader.MoveToContent();
            return read;
        }
        /// <summary>
        /// Tests the current node type without moving. Callers use it right after Read, which has
        /// already skipped to content, to spot a wrapper such as &lt;Geometry&gt;&lt;/Geometry&gt;
        /// that holds no child element.
        /// </summary>
        bool IsEndElement ()
        {
            return mReader.NodeType == XmlNodeType.EndElement;
        }
        /// <summary>
        /// XmlReader.ReadEndElement throws XmlException unless the current content node is an end
        /// tag, so a reader must have consumed all its children before calling this. The trailing
        /// MoveToContent lands on the next sibling or on the parent's end tag, ready for the
        /// caller's loop test.
        /// </summary>
        void ReadEndElement ()
        {
            mReader.ReadEndElement();
            mReader.MoveToContent();
        }

        /// <summary>
        /// XmlReader.IsStartElement calls MoveToContent first and is true for both &lt;tag&gt; and
        /// &lt;tag/&gt;. The loops therefore still step over whitespace left after Skip. It is
        /// false on an end tag, and that is what ends every child loop here.
        /// </summary>
        bool IsStartElement ()
        {
            return mReader.IsStartElement ();
        }

        /// <summary>
        /// True for a self-closing element, which produces no end-tag node. List and wrapper
        /// readers test it so that they step past &lt;listOfPoint/&gt; with Read instead of calling
        /// ReadEndElement, which would throw there.
        /// </summary>
        bool IsEmptyElement { get { return mReader.IsEmptyElement; }}
        /// <summary>
        /// Consulted by CanDeserialize when it finds this instance in the extended parameters. The
        /// one- and two-argument constructors leave it false and the three-argument one sets it
        /// true. RecurseToContent clears it while a nested child is being read.
        /// </summary>
        bool mNamespaceRequired;
        public bool NamespaceRequired
        {
            get { return mNamespaceRequired; }
            set { mNamespaceRequired = value; }
        }

        /// <summary>
        /// Parses with the invariant culture, so "12.5" reads the same under any locale, then
        /// passes the number to Angle.FromDegrees: "90" becomes Angle.FromDegrees(90.0). It returns
        /// true or lets double.Parse throw FormatException. The one catch here is in Deserialize,
        /// so a direct caller of a static reader sees the exception.
        /// </summary>
        internal static bool StringToAngle(out Angle dest, string source)
        {
            dest = Angle.FromDegrees(double.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo));
            return true;
        }
        /// <summary>
        /// Exact, case-sensitive match: only "true" and "false" succeed. "True", "1" or " true"
        /// return false with dest set to false. Readers such as ReadICurveReference then abort the
        /// whole element.
        /// </summary>
        internal static bool StringToBool(out bool dest, string source)
        {
            if (source == "true")
            {
                dest = true;
                return true;
            }
            else if (source == "false")
            {
                dest = false;
                return true;
            }
            dest = false;
            return false;
        }
        /// <summary>
        /// Same invariant-culture parse as StringToAngle without the angle wrapping. It returns
        /// true or throws FormatException for text such as "abc".
        /// </summary>
        internal static bool StringToDouble(out double dest, string source)
        {
            dest = double.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>
        /// The Guid string constructor accepts the standard formatted forms and throws
        /// FormatException otherwise, so this method returns true or throws.
        /// </summary>
        internal static bool StringToGuid(out Guid dest, string source)
        {
            dest = new Guid(source);
            return true;
        }
        /// <summary>
        /// long.Parse with the invariant culture and integer style. "9223372036854775808", one past
        /// long.MaxValue, throws OverflowException; "1.0" throws FormatException.
        /// </summary>
        internal static bool StringToInt64(out long dest, string source)
        {
            dest = long.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>
        /// Used for orders, counts, codes and index lists. "2147483648", one past int.MaxValue,
        /// throws OverflowException. "-1" parses to -1 and is passed on as it stands.
        /// </summary>
        internal static bool StringToInt(out int dest, string source)
        {
            dest = int.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>
        /// Compares ordinally, ignoring case, against XmlReader.Name, which is the qualified name
        /// including any prefix. "Order" matches "order", but "cg:Order" matches neither. Readers
        /// rely on this folding where they test "Reversed" and then read with "reversed".
        /// </summary>
        protected static bool TagMatch(XmlToCG xmlToCG, string expectedTagName)
        {
            return string.Compare(expectedTagName, xmlToCG.mReader.Name, StringComparison.OrdinalIgnoreCase) == 0;
        }
        /// <summary>
        /// When the tag differs it returns false with null and consumes nothing. For &lt;name/&gt;
        /// it yields "" and Read steps past the element. Otherwise ReadString gathers the element's
        /// text and ReadEndElement consumes the close tag. Example: &lt;name&gt;Door&lt;/name&gt;
        /// gives "Door" and leaves the reader on the next sibling.
        /// </summary>
        protected static bool ReadTagString(XmlToCG xmlToCG, string expectedTagName, out string result)
        {
            result = null;
            if (TagMatch (xmlToCG, expectedTagName)) {
                // A self-closing element has no end tag for ReadEndElement to consume, so Read
                // alone moves past it.
                if (xmlToCG.IsEmptyElement)
                {
                    xmlToCG.Read();
                    result = "";
                }
                else
                {
                    result = xmlToCG.mReader.ReadString();
                    xmlToCG.ReadEndElement();
                } 
                return (result != null);
            }
            return false;
        }
        /// <summary>
        /// The element is consumed before its text is parsed, so the reader advances even when
        /// XmlFormatter.TryParse rejects the text; the method then returns TryParse's answer.
        /// DPoint3d.Zero is assigned on the path where the tag does not match.
        /// </summary>
        protected static bool ReadTagDPoint3d(XmlToCG xmlToCG, string expectedTagName, out DPoint3d xyz)
        {
            if (TagMatch (xmlToCG, expectedTagName)) {
                string text = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (text != null)
                    return XmlFormatter.TryParse (text, out xyz);
            }
            xyz = DPoint3d.Zero;
            return false;
        }
        /// <summary>
        /// Same consume-then-parse sequence as ReadTagDPoint3d, with DVector3d.Zero assigned when
        /// the tag does not match.
        /// </summary>
        protected static bool ReadTagDVector3d(XmlToCG xmlToCG, string expectedTagName, out DVector3d xyz)
        {
            if (TagMatch (xmlToCG, expectedTagName)) {
                string text = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (text != null)
                    return XmlFormatter.TryParse (text, out xyz);
            }
            xyz = DVector3d.Zero;
            return false;
        }
		/// <summary>
		/// Hands the element text to StringToAngle, so &lt;startAngle&gt;45&lt;/startAngle&gt;
		/// becomes Angle.FromDegrees(45.0). Unparsable text throws from double.Parse instead of
		/// returning false. Angle.Zero is the value when the tag does not match.
		/// </summary>
		protected static bool ReadTagAngle (XmlToCG xmlToCG, string expectedTagName, out Angle result)
		{
            if (TagMatch (xmlToCG, expectedTagName)) {
                string textValue = xmlToCG.mReader.ReadString();

                xmlToCG.ReadEndElement();
                if (textValue != null)
                    return StringToAngle(out result, textValue);
            }
            result = Angle.Zero;
            return false;
		}
		/// <summary>
		/// Wraps StringToDouble around the element's text. It gives 0 and false when the tag does
		/// not match and throws on unparsable text.
		/// </summary>
		protected static bool ReadTagdouble (XmlToCG xmlToCG, string expectedTagName, out double result)
		{
            if (TagMatch (xmlToCG, expectedTagName)) {
                string textValue = xmlToCG.mReader.ReadString();

                xmlToCG.ReadEndElement();
                if (textValue != null)
                    return StringToDouble(out result, textValue);
            }
            result = 0;
            return false;
		}
		/// <summary>
		/// Wraps StringToInt. It gives 0 and false when the tag does not match and throws
		/// OverflowException for text outside the int range, such as "3000000000".
		/// </summary>
		protected static bool ReadTagint (XmlToCG xmlToCG, string expectedTagName, out int result)
		{
            if (TagMatch (xmlToCG, expectedTagName)) {
                string textValue = xmlToCG.mReader.ReadString();

                xmlToCG.ReadEndElement();
                if (textValue != null)
                    return StringToInt(out result, textValue);
            }
            result = 0;
            return false;
		}
		/// <summary>
		/// result starts as Parity, so every false return carries that value. Only the exact,
		/// case-sensitive texts "Parity" and "InteriorToLeft" succeed. "parity" consumes the
		/// element and returns false, which makes ReadIParametricSurfacePatch give up on the whole
		/// patch.
		/// </summary>
		protected static bool ReadTagLoopType (XmlToCG xmlToCG, string expectedTagName, out LoopType result)
		{
            result = LoopType.Parity;
            if (TagMatch (xmlToCG, expectedTagName)) {
                string textValue = xmlToCG.mReader.ReadString();

                xmlToCG.ReadEndElement();
                if (textValue != null)
                    {
                    if (textValue == "Parity")
                        {
                        result = LoopType.Parity;
                        return true;
                        }
                    else if (textValue == "InteriorToLeft")
                        {
                        result = LoopType.InteriorToLeft;
                        return true;
                        }
                    }
            }
            return false;
		}
		/// <summary>
		/// Wraps StringToBool, so any text other than exactly "true" or "false" consumes the
		/// element and returns false with result false.
		/// </summary>
		protected static bool ReadTagbool (XmlToCG xmlToCG, string expectedTagName, out bool result)
		{
            if (TagMatch (xmlToCG, expectedTagName)) {
                string textValue = xmlToCG.mReader.ReadString();

                xmlToCG.ReadEndElement();
                if (textValue != null)
                    return StringToBool(out result, textValue);
            }
            result = false;
            return false;
		}
		/// <summary>
		/// Reads a placement whose children origin, vectorZ and vectorX may come in any order. A
		/// missing child keeps its default-constructed value and a repeated one overwrites the
		/// earlier value. Once the outer tag matches, the result is a new PlacementZX built from
		/// the three values and the return is true.
		/// </summary>
		protected static bool ReadTagIPlacement (XmlToCG xmlToCG, string expectedTagName, out IPlacement result)
		{
            DPoint3d origin = new DPoint3d ();
            DVector3d vectorZ = new DVector3d ();
            DVector3d vectorX = new DVector3d ();
            if (TagMatch (xmlToCG, expectedTagName)) {
                xmlToCG.Read();   // Position within embedded field.
                    while (xmlToCG.mReader.IsStartElement ())
                    {
                        // Unknown child names are skipped whole, with their own children, so extra
                        // data inside a placement does not disturb the three fields.
                        if (!TagMatch(xmlToCG, "origin") && !TagMatch(xmlToCG, "vectorZ") && !TagMatch(xmlToCG, "vectorX"))
                        {
                            xmlToCG.SkipUnexpectedTag();
                            continue;
                        }
                        // Each test repeats the name check because the ReadTag methods consume
                        // nothing on a mismatch. After a field is consumed, continue restarts the
                        // loop on the next sibling.
                        if (TagMatch(xmlToCG, "origin")  && ReadTagDPoint3d(xmlToCG, "origin", out origin))
                            continue;
                        if (TagMatch(xmlToCG, "vectorZ") && ReadTagDVector3d(xmlToCG, "vectorZ", out vectorZ))
                            continue;
                        if (TagMatch(xmlToCG, "vectorX") && ReadTagDVector3d(xmlToCG, "vectorX", out vectorX))
                            continue;
                    }
                // The loop stops on </placement>, which this consumes, leaving the reader on the
                // placement's next sibling for the enclosing reader's loop.
                xmlToCG.ReadEndElement();
                // Values go in as origin, Z vector, X vector. Example: a placement holding only
                // <origin> yields PlacementZX(origin, default vector, default vector), with no
                // check of the vectors here.
                result = new PlacementZX (origin, vectorZ, vectorX);
                return true;
            }
            result = null;
            return false;
		}

        /// <summary>
        /// Same consume-then-parse sequence as the point reader. DTransform3d.Identity is assigned
        /// when the tag does not match.
        /// </summary>
        protected static bool ReadTagDTransform3d (XmlToCG xmlToCG, string expectedTagName, out DTransform3d result)
        {
            if (TagMatch (xmlToCG, expectedTagName)) {
                string text = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (text != null)
                    return XmlFormatter.TryParse (text, out result);
            }
            result = DTransform3d.Identity;
            return false;
        }
        #region Interior Reads -- Reader read for fields inside XYZ list.
        /// <summary>
        /// Reads one list item without checking its element name, so any child of a list such as
        /// &lt;listOfKnot&gt; counts as one value. It returns false only when the reader is not on
        /// a start element. Unparsable text throws from double.Parse.
        /// </summary>
        internal static bool Readdouble(XmlToCG xmlToCG, out double result)
        {
            result = 0.0;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement())
                {
                string text = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (text != null)
                    return StringToDouble(out result, text);
                }
            return ok;
        }       
        /// <summary>
        /// Same pattern as Readdouble for index lists: an item such as &lt;i&gt;3&lt;/i&gt; yields
        /// 3 whatever the element is named, and the item is consumed through its end tag.
        /// </summary>
        internal static bool Readint(XmlToCG xmlToCG, out int result)
        {
            result = 0;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement())
                {
                string text = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (text != null)
                    return StringToInt(out result, text);
                }
            return ok;
        }       
        /// <summary>
        /// Same pattern with StringToBool. Text other than "true" or "false" still consumes the
        /// item and then returns false.
        /// </summary>
        internal static bool Readbool(XmlToCG xmlToCG, out bool result)
        {
            result = false;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement())
                {
                string text = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (text != null)
                    return StringToBool(out result, text);
                }
            return ok;
        }       
#endregion
        #region Interior reads for non-primitive fields  -- ReadF methods

        /// <summary>
        /// Reads one item of a point list without checking its name. The element is consumed before
        /// XmlFormatter.TryParse judges the text, and TryParse's answer decides whether the calling
        /// list loop goes on or the whole element fails.
        /// </summary>
        internal static bool ReadDPoint3d (XmlToCG xmlToCG,  out DPoint3d result)
        {
            result = new DPoint3d ();
             bool ok = false;
             if (xmlToCG.mReader.IsStartElement ())
                {
                  string text = xmlToCG.mReader.ReadString();
                  xmlToCG.ReadEndElement();
                  if (text != null)
                      return XmlFormatter.TryParse(text , out result);
                }
            return ok;
        }          
        /// <summary>
        /// Vector counterpart of ReadDPoint3d, used for the normal and color lists of IndexedMesh.
        /// </summary>
        internal static bool ReadDVector3d (XmlToCG xmlToCG, out DVector3d result)
        {
            result = new DVector3d ();
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                  string text = xmlToCG.mReader.ReadString();
                  xmlToCG.ReadEndElement();
                  if (text != null)
                      return XmlFormatter.TryParse(text , out result);
                }
            return ok;
        }          
        /// <summary>
        /// result is assigned first because this TryParse overload takes it by ref, which needs a
        /// definitely assigned variable. It feeds the parameter list of IndexedMesh.
        /// </summary>
        internal static bool ReadDPoint2d (XmlToCG xmlToCG, out DPoint2d result)
        {
            result = new DPoint2d ();
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                  string text = xmlToCG.mReader.ReadString();
                  xmlToCG.ReadEndElement();
                  if (text != null)
                      return XmlFormatter.TryParse(text , ref result);
                }
            return ok;
        }          
#endregion

        /// <summary>
        /// XmlReader.Skip moves past the current element and all its children without calling
        /// MoveToContent; the next IsStartElement test does that skipping. It returns true on every
        /// call.
        /// </summary>
        internal bool SkipUnexpectedTag()
        {
            mReader.Skip();
            return true;
        }

        /// <summary>
        /// Reader-bound constructor. The namespace flag stays false and no primary deserializer is
        /// set, so nested reads go through ReadIGeometry.
        /// </summary>
        public XmlToCG (XmlReader reader, AbstractFactory factory)
        {
            mFactory = factory;
            mReader = reader;
            if (factory == null)
                mFactory = Factory.DefaultFactory;
         }

        /// <summary>
        /// Leaves mReader null, so the read methods need Deserialize to install a reader before
        /// they run.
        /// </summary>
        public XmlToCG(AbstractFactory factory)
        {
            mFactory = factory;
            if (factory == null)
                mFactory = Factory.DefaultFactory;
        }

        /// <summary>
        /// mNamespaceRequired starts true here. When CanDeserialize finds this instance in the
        /// extended parameters, it accepts elements outside CGToXml.DefaultNameSpace only while
        /// RecurseToContent has cleared the flag, unless the deserializer it ends up with is null.
        /// </summary>
        public XmlToCG(AbstractFactory factory, D_Deserializer deserializer, IExtendedParameters xparams)
			{
            mPrimaryDeserializer = deserializer;
				mNamespaceRequired = true;
	            mFactory = factory;
	            if (factory == null)
	                mFactory = Factory.DefaultFactory;
				mExtendedParameters = xparams;
			}

        /// <summary>
        /// Decides whether the current element can be read here. Example: &lt;LineSegment&gt; in
        /// CGToXml.DefaultNameSpace gives true at once. &lt;LineSegment&gt; with no namespace, no
        /// "XmlToCG" entry and a null primaryDeserializer gives true through the table lookup.
        /// &lt;Foo&gt; with no namespace gives false. A reader that is not on a start element gives
        /// false.
        /// </summary>
        public static bool CanDeserialize (System.Type type, System.Xml.XmlReader xmlReader, IExtendedParameters xparams, D_Deserializer primaryDeserializer)
		{
			if (xmlReader.IsStartElement())
				{
			    XmlToCG xmlToCG;
				// An instance stored under "XmlToCG" replaces the primaryDeserializer argument
				// with its own delegate, so the empty-namespace test below uses that instance's
				// delegate.
				if (xparams.TryGetValueAs<XmlToCG>("XmlToCG", out xmlToCG))
					{
					primaryDeserializer = xmlToCG.mPrimaryDeserializer;
					}
				// An element in the default namespace is accepted by namespace alone, even when
				// its name is not a key of the table.
				if (xmlReader.NamespaceURI == CGToXml.DefaultNameSpace)
					{
	                return true;
					}
				else if ((xmlToCG != null && !xmlToCG.mNamespaceRequired) || (xmlReader.NamespaceURI.Length == 0 && primaryDeserializer == null))
					{
					// Both remaining branches still need the element name to be a key of the
					// IGeometry table, so unknown names outside the default namespace are refused.
					return sParseTable_IGeometry.ContainsKey (xmlReader.Name);
					}
				}
			return false;
			}
			
        /// <summary>
        /// Reads one nested child and reports it twice: untypedResult holds whatever object came
        /// back, and result holds it only if it is a ResultType. Callers fail a child only when
        /// untypedResult is also null. A child that decodes to another type therefore leaves item
        /// null, and the item is still handed to the construction. The return is result != null.
        /// </summary>
        internal bool RecurseToContent<ResultType>(out ResultType result, out object untypedResult)
        {
            result = default(ResultType);
            untypedResult = null;
 			bool xmlNamespaceRequired = mNamespaceRequired;
			// The flag is cleared so that a CanDeserialize call that finds this instance under
			// "XmlToCG" accepts any table name regardless of namespace during the nested read. The
			// saved value goes back at the end.
			mNamespaceRequired = false;
			if (mPrimaryDeserializer != null)
				{
	            // The delegate gets the shared reader and the extended parameters and must consume
	            // the child element. The list loops that call this test IsStartElement again and
	            // need the reader to have moved.
	            untypedResult = mPrimaryDeserializer (mReader, mExtendedParameters);
				if (untypedResult is ResultType)
					{
	                result = (ResultType)untypedResult;
					}
				}
			else
				{
				IGeometry geom = null;
	            // ReadIGeometry's bool is not consulted; success is judged by whether geom is
	            // non-null. A construction that failed ValidateConstruction but was still handed
	            // back counts as read.
	            ReadIGeometry(this, out geom);
				untypedResult = geom;
	              if (geom is ResultType)
					{
	                result = (ResultType)(object)geom;
					}
				}
			// Restores the caller's setting, so an instance built with the three-argument
			// constructor is strict again once the child is done.
			mNamespaceRequired = xmlNamespaceRequired;
            return result != null;
        }

        /// <summary>
        /// Reads one top-level geometry from the given reader with ReadIGeometry, whether or not a
        /// primary deserializer is set. The instance's own reader is saved and put back afterwards.
        /// Any exception during the read, such as FormatException from a number or XmlException
        /// from a misplaced end tag, yields null instead of propagating.
        /// </summary>
        public IGeometry Deserialize(System.Type type, XmlReader reader, IExtendedParameters parameters)
        {           
            IGeometry geom = null;
            // Saving lets this call run on an instance built around another reader and hand that
            // reader back unchanged afterwards.
            XmlReader readerSave = mReader;
            mReader = reader;
            try
            {
                // As in RecurseToContent, the returned bool is ignored, and geom is what the
                // caller receives, possibly an object whose validation failed.
                ReadIGeometry(this, out geom);
            }
            catch
            {
                geom = null;    // If any exception, return a null object.
            }
            // Runs after the catch as well, since the catch takes every exception.
            mReader = readerSave;
            return geom;
        }

        /// <summary>
        /// Convenience overload that passes null for the type and the parameters.
        /// </summary>
        public IGeometry Deserialize(XmlReader reader)
        {
             return Deserialize(null, reader, null);
        }

        #region  Element Methods -- IPointChain methods

        /// <summary>
        /// Example:
        /// &lt;PointChain&gt;&lt;listOfPoint&gt;&lt;Coordinate&gt;…&lt;/Coordinate&gt;&lt;/listOfPoint&gt;&lt;/PointChain&gt;
        /// steps onto listOfPoint, then onto Coordinate, and reads it through RecurseToContent. It
        /// then stops at &lt;/listOfPoint&gt; and consumes it, stops at &lt;/PointChain&gt; and
        /// consumes that too. Other children are skipped, several listOfPoint elements append in
        /// document order, and the return is ValidateConstruction's answer.
        /// </summary>
        internal static  bool ReadIPointChain (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "PointChain"))
            {
                IPointChainConstruction  construction = xmlToCG.mFactory.NewPointChain ();
                // Steps from the PointChain start tag to its first child or to its closing tag,
                // where the loop test below stops.
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfPoint"))
                    {
                        // <listOfPoint/> adds nothing. Read steps past it and the loop goes on
                        // with the next child.
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        // Moves inside the list; false here means the input ended.
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ISinglePoint item;
                            object untypedResult;
                            // Fails only when nothing came back at all. A child that is not an
                            // ISinglePoint leaves item null, and AddPoint still receives it.
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddPoint(item);
                        }
                        // The item loop stops on </listOfPoint>, which this consumes before the
                        // next field is looked at.
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                // The outer loop stops on the element's own end tag. Consuming it puts the reader
                // on the next sibling for the caller.
                xmlToCG.ReadEndElement();

                // result is set before validation, so callers that look only at the object, such
                // as RecurseToContent and Deserialize, still receive it when validation fails.
                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISharedGroupInstance methods

        /// <summary>
        /// The element tests use "SharedGroupName" and "Transform" while the reads use
        /// "sharedGroupName" and "transform". TagMatch ignores case, so either spelling works. A
        /// transform that XmlFormatter.TryParse rejects ends the read with false, with the reader
        /// already past that child but inside this element.
        /// </summary>
        internal static  bool ReadISharedGroupInstance (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,"SharedGroupInstance"))
            {
                ISharedGroupInstanceConstruction  construction = xmlToCG.mFactory.NewSharedGroupInstance ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "SharedGroupName"))
                    {
                        string sharedGroupName = null;
                        if (!ReadTagString (xmlToCG, "sharedGroupName", out sharedGroupName))
                            return false;
                        construction.SetSharedGroupName ( sharedGroupName );
                    }
                    else if (TagMatch (xmlToCG, "Transform"))
                    {
                        DTransform3d transform  = new DTransform3d ();
                        if (!ReadTagDTransform3d (xmlToCG, "transform", out transform))
                            return false;
                        construction.SetTransform ( transform );
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ITransformedGeometry methods

        /// <summary>
        /// Reads a Transform field and a Geometry wrapper that holds one nested element. The
        /// wrapper's child goes through RecurseToContent and is stored as it comes back. A repeated
        /// field calls its setter again with the later value.
        /// </summary>
        internal static  bool ReadITransformedGeometry (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "TransformedGeometry"))
            {
                ITransformedGeometryConstruction  construction = xmlToCG.mFactory.NewTransformedGeometry ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "Transform"))
                    {
                        DTransform3d transform  = new DTransform3d ();
                        if (!ReadTagDTransform3d (xmlToCG, "transform", out transform))
                            return false;
                        construction.SetTransform ( transform );
                    }
                    else if (TagMatch (xmlToCG, "Geometry"))
                    {
                        // <Geometry/> leaves the construction's geometry unset and moves on to the
                        // next child.
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						IGeometry geometry = null;
						object untypedResult;
                        // The IsEndElement test covers <Geometry></Geometry>: no recursion
                        // happens, geometry stays null and SetGeometry receives null.
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out geometry, out untypedResult) && untypedResult == null)
                            return false;
                        // The wrapper may hold at most one element, since after one child this
                        // needs </Geometry> and throws XmlException on anything else.
                        xmlToCG.ReadEndElement ();
                        construction.SetGeometry (geometry);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion
        #region  Element Methods -- ICoordinate methods

        /// <summary>
        /// Unlike the construction readers, this returns true whenever the tag matches, with no
        /// validation step. A missing xyz leaves the default-constructed point for NewCoordinate,
        /// and a repeated xyz keeps the last value.
        /// </summary>
        internal static  bool ReadICoordinate (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "Coordinate"))
            {
                // Create all the local variables 
                DPoint3d  xyz = new DPoint3d ();
                // Start the read
                xmlToCG.Read();
                // Loop over nodes
                while(xmlToCG.IsStartElement ())
                {
                      // Try to decode fields -
                   if (TagMatch (xmlToCG, "xyz") && ReadTagDPoint3d (xmlToCG, "xyz", out xyz))
                       continue;
                  // Skip unexpected tags.  Continue if ok.
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					// Bad read -- no recovery
					return false;
                }
                // End the read.
                xmlToCG.ReadEndElement();

                // Return coped local variables as the result.
                result = xmlToCG.mFactory.NewCoordinate(xyz);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISingleLineText methods

        /// <summary>
        /// Collects six fields in any order and passes them to NewSingleLineText once the end tag
        /// is consumed. Missing fields keep their starting values: placement, text and font null,
        /// both sizes 0.0 and justification 0. Example:
        /// &lt;SingleLineText&gt;&lt;textString&gt;A&lt;/textString&gt;&lt;/SingleLineText&gt;
        /// yields NewSingleLineText(null, "A", null, 0.0, 0.0, 0).
        /// </summary>
        internal static  bool ReadISingleLineText (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "SingleLineText"))
            {
                IPlacement placement = null;
                string textString = null;
                string fontName = null;
                double characterXSize = 0.0;
                double characterYSize = 0.0;
                int justification = 0;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    // ReadTagIPlacement walks the placement's own origin, vectorZ and vectorX
                    // children and returns true whenever the tag matched.
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "textString") && ReadTagString(xmlToCG, "textString", out textString))
                        continue;
                    if (TagMatch (xmlToCG, "fontName") && ReadTagString(xmlToCG, "fontName", out fontName))
                        continue;
                    if (TagMatch (xmlToCG, "characterXSize") && ReadTagdouble(xmlToCG, "characterXSize", out characterXSize))
                        continue;
                    if (TagMatch (xmlToCG, "characterYSize") && ReadTagdouble(xmlToCG, "characterYSize", out characterYSize))
                        continue;
                    // Overflowing or non-integer justification text throws from int.Parse instead
                    // of falling through to the skip.
                    if (TagMatch (xmlToCG, "justification") && ReadTagint(xmlToCG, "justification", out justification))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewSingleLineText(placement, textString, fontName, characterXSize, characterYSize, justification);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICurveReference methods

        /// <summary>
        /// Reads Reversed and a ParentCurve wrapper. A reversed value other than exactly "true" or
        /// "false" aborts with false. The wrapper's child is requested as ICurve; a child that
        /// decodes to other geometry leaves curve null, and SetParentCurve receives null.
        /// </summary>
        internal static  bool ReadICurveReference (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "CurveReference"))
            {
                ICurveReferenceConstruction  construction = xmlToCG.mFactory.NewCurveReference ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "Reversed"))
                    {
                        bool reversed = false;
                        if (!ReadTagbool (xmlToCG, "reversed", out reversed))
                            return false;
                        construction.SetReversed ( reversed );
                    }
                    else if (TagMatch (xmlToCG, "ParentCurve"))
                    {
                        // <ParentCurve/> leaves the parent unset; only a wrapper with content
                        // reaches the recursion below.
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ICurve curve = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out curve, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetParentCurve (curve);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICurveChain methods

        /// <summary>
        /// Items of listOfCurve are requested as IPrimitiveCurve. When ReadIGeometry handles them
        /// they may carry any name in its table, and an item that comes back as some other type is
        /// added as null. The curves are appended in document order across all listOfCurve
        /// elements.
        /// </summary>
        internal static  bool ReadICurveChain (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "CurveChain"))
            {
                ICurveChainConstruction  construction = xmlToCG.mFactory.NewCurveChain ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            IPrimitiveCurve item;
object untypedResult;
                            // Fails only for an item that produced no object at all, for example
                            // an element name absent from the IGeometry table.
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddCurve(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IBsplineCurve methods

        /// <summary>
        /// Reads Order, Closed and three lists that append in document order. The counts of control
        /// points, weights and knots are not compared here; the construction receives them as they
        /// come. Example:
        /// &lt;listOfKnot&gt;&lt;k&gt;0&lt;/k&gt;&lt;k&gt;0&lt;/k&gt;&lt;k&gt;1&lt;/k&gt;&lt;k&gt;1&lt;/k&gt;&lt;/listOfKnot&gt;
        /// adds knots 0, 0, 1 and 1 whatever the item elements are named.
        /// </summary>
        internal static  bool ReadIBsplineCurve (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "BsplineCurve"))
            {
                IBsplineCurveConstruction  construction = xmlToCG.mFactory.NewBsplineCurve ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "Order"))
                    {
                        int order = 0;
                        // Order text such as "4" becomes 4. Text outside the int range throws from
                        // int.Parse rather than returning false.
                        if (!ReadTagint (xmlToCG, "order", out order))
                            return false;
                        construction.SetOrder ( order );
                    }
                    else if (TagMatch (xmlToCG, "Closed"))
                    {
                        bool closed = false;
                        if (!ReadTagbool (xmlToCG, "closed", out closed))
                            return false;
                        construction.SetClosed ( closed );
                    }
                    else if (TagMatch (xmlToCG, "listOfControlPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint3d item;
                            // A control point that XmlFormatter.TryParse rejects aborts the whole
                            // curve with false.
                            if (!ReadDPoint3d (xmlToCG, out  item))
                                return false;
                            construction.AddControlPoint(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfWeight"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            double item;
                            // Weights are read by Readdouble, which ignores the item names and
                            // throws on unparsable text.
                            if (!Readdouble (xmlToCG, out  item))
                                return false;
                            construction.AddWeight(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfKnot"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            double item;
                            if (!Readdouble (xmlToCG, out  item))
                                return false;
                            construction.AddKnot(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICircularArc methods

        /// <summary>
        /// Collects placement, radius, startAngle and sweepAngle in any order and calls
        /// NewCircularArc without validation. The angles go through StringToAngle, so
        /// &lt;sweepAngle&gt;90&lt;/sweepAngle&gt; becomes Angle.FromDegrees(90.0). A missing
        /// radius stays 0.0 and a missing placement stays null.
        /// </summary>
        internal static  bool ReadICircularArc (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "CircularArc"))
            {
                IPlacement placement = null;
                double radius = 0.0;
                Angle startAngle = new Angle ();
                Angle sweepAngle = new Angle ();
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius))
                        continue;
                    if (TagMatch (xmlToCG, "startAngle") && ReadTagAngle(xmlToCG, "startAngle", out startAngle))
                        continue;
                    if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewCircularArc(placement, radius, startAngle, sweepAngle);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISpiral methods

        /// <summary>
        /// Every field goes to its setter in document order. Bearings pass through StringToAngle,
        /// so &lt;StartBearing&gt;30&lt;/StartBearing&gt; becomes Angle.FromDegrees(30.0). A point
        /// that TryParse rejects, or a number that does not parse, ends the read, the latter by
        /// exception.
        /// </summary>
        internal static  bool ReadISpiral (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "Spiral"))
            {
                ISpiralConstruction  construction = xmlToCG.mFactory.NewSpiral ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "SpiralType"))
                    {
                        string spiralType = null;
                        // The spiral type is kept as raw text; <spiralType/> gives "" and still
                        // counts as a successful read.
                        if (!ReadTagString (xmlToCG, "spiralType", out spiralType))
                            return false;
                        construction.SetSpiralType ( spiralType );
                    }
                    else if (TagMatch (xmlToCG, "StartPoint"))
                    {
                        DPoint3d startPoint  = new DPoint3d ();
                        if (!ReadTagDPoint3d (xmlToCG, "startPoint", out startPoint))
                            return false;
                        construction.SetStartPoint ( startPoint );
                    }
                    else if (TagMatch (xmlToCG, "StartBearing"))
                    {
                        Angle startBearing  = new Angle ();
                        if (!ReadTagAngle (xmlToCG, "startBearing", out startBearing))
                            return false;
                        construction.SetStartBearing ( startBearing );
                    }
                    else if (TagMatch (xmlToCG, "StartCurvature"))
                    {
                        double startCurvature = 0.0;
                        if (!ReadTagdouble (xmlToCG, "startCurvature", out startCurvature))
                            return false;
                        construction.SetStartCurvature ( startCurvature );
                    }
                    else if (TagMatch (xmlToCG, "EndPoint"))
                    {
                        DPoint3d endPoint  = new DPoint3d ();
                        if (!ReadTagDPoint3d (xmlToCG, "endPoint", out endPoint))
                            return false;
                        construction.SetEndPoint ( endPoint );
                    }
                    else if (TagMatch (xmlToCG, "EndBearing"))
                    {
                        Angle endBearing  = new Angle ();
                        if (!ReadTagAngle (xmlToCG, "endBearing", out endBearing))
                            return false;
                        construction.SetEndBearing ( endBearing );
                    }
                    else if (TagMatch (xmlToCG, "EndCurvature"))
                    {
                        double endCurvature = 0.0;
                        if (!ReadTagdouble (xmlToCG, "endCurvature", out endCurvature))
                            return false;
                        construction.SetEndCurvature ( endCurvature );
                    }
                    else if (TagMatch (xmlToCG, "Geometry"))
                    {
                        // <Geometry/> inside a spiral leaves its geometry unset; an empty
                        // <Geometry></Geometry> sets null through the IsEndElement test below.
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						IGeometry geometry = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out geometry, out untypedResult) && untypedResult == null )
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetGeometry (geometry);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ITransitionSpiral methods

        /// <summary>
        /// Accepts nine kinds of child: SpiralType, Placement, two bearings, two radii, two active
        /// fractions and a Geometry wrapper. Each is passed to its setter as read. Placement goes
        /// through ReadTagIPlacement, which succeeds whenever the tag matches, so a placement
        /// missing vectors still reaches SetPlacement.
        /// </summary>
        internal static  bool ReadITransitionSpiral (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "TransitionSpiral"))
            {
                ITransitionSpiralConstruction  construction = xmlToCG.mFactory.NewTransitionSpiral ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "SpiralType"))
                    {
                        string spiralType = null;
                        if (!ReadTagString (xmlToCG, "spiralType", out spiralType))
                            return false;
                        construction.SetSpiralType ( spiralType );
                    }
                    else if (TagMatch (xmlToCG, "Placement"))
                    {
                        IPlacement placement = null;
                        if (!ReadTagIPlacement (xmlToCG, "placement", out placement))
                            return false;
                        construction.SetPlacement ( placement );
                    }
                    else if (TagMatch (xmlToCG, "StartBearing"))
                    {
                        Angle startBearing  = new Angle ();
                        if (!ReadTagAngle (xmlToCG, "startBearing", out startBearing))
                            return false;
                        construction.SetStartBearing ( startBearing );
                    }
                    else if (TagMatch (xmlToCG, "StartRadius"))
                    {
                        double startRadius = 0.0;
                        if (!ReadTagdouble (xmlToCG, "startRadius", out startRadius))
                            return false;
                        construction.SetStartRadius ( startRadius );
                    }
                    else if (TagMatch (xmlToCG, "EndBearing"))
                    {
                        Angle endBearing  = new Angle ();
                        if (!ReadTagAngle (xmlToCG, "endBearing", out endBearing))
                            return false;
                        construction.SetEndBearing ( endBearing );
                    }
                    else if (TagMatch (xmlToCG, "EndRadius"))
                    {
                        double endRadius = 0.0;
                        if (!ReadTagdouble (xmlToCG, "endRadius", out endRadius))
                            return false;
                        construction.SetEndRadius ( endRadius );
                    }
                    else if (TagMatch (xmlToCG, "ActiveStartFraction"))
                    {
                        double activeStartFraction = 0.0;
                        // Fractions are plain doubles; any range they should keep is not checked
                        // in this method.
                        if (!ReadTagdouble (xmlToCG, "activeStartFraction", out activeStartFraction))
                            return false;
                        construction.SetActiveStartFraction ( activeStartFraction );
                    }
                    else if (TagMatch (xmlToCG, "ActiveEndFraction"))
                    {
                        double activeEndFraction = 0.0;
                        if (!ReadTagdouble (xmlToCG, "activeEndFraction", out activeEndFraction))
                            return false;
                        construction.SetActiveEndFraction ( activeEndFraction );
                    }
                    else if (TagMatch (xmlToCG, "Geometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						IGeometry geometry = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out geometry, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetGeometry (geometry);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IPrimitiveCurveReference methods

        /// <summary>
        /// Same shape as ReadICurveReference, but the parent is requested as IPrimitiveCurve. A
        /// parent that decodes to an object that is not one is passed on as null.
        /// </summary>
        internal static  bool ReadIPrimitiveCurveReference (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "PrimitiveCurveReference"))
            {
                IPrimitiveCurveReferenceConstruction  construction = xmlToCG.mFactory.NewPrimitiveCurveReference ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "Reversed"))
                    {
                        bool reversed = false;
                        if (!ReadTagbool (xmlToCG, "reversed", out reversed))
                            return false;
                        construction.SetReversed ( reversed );
                    }
                    else if (TagMatch (xmlToCG, "ParentCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						IPrimitiveCurve parentCurve = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out parentCurve, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetParentCurve (parentCurve);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IEllipticArc methods

        /// <summary>
        /// Collects placement, two radii and two angles in any order and calls NewEllipticArc
        /// without validation. Missing radii stay 0.0, missing angles keep new Angle(), and a
        /// repeated field keeps its last value.
        /// </summary>
        internal static  bool ReadIEllipticArc (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "EllipticArc"))
            {
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                Angle startAngle = new Angle ();
                Angle sweepAngle = new Angle ();
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB))
                        continue;
                    if (TagMatch (xmlToCG, "startAngle") && ReadTagAngle(xmlToCG, "startAngle", out startAngle))
                        continue;
                    if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewEllipticArc(placement, radiusA, radiusB, startAngle, sweepAngle);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ILineSegment methods

        /// <summary>
        /// Reads startPoint and endPoint in any order. Example:
        /// &lt;LineSegment&gt;&lt;startPoint&gt;…&lt;/startPoint&gt;&lt;/LineSegment&gt; yields
        /// NewLineSegment(start, default point), since a missing end keeps its default-constructed
        /// value.
        /// </summary>
        internal static  bool ReadILineSegment (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "LineSegment"))
            {
                DPoint3d  startPoint = new DPoint3d ();
                DPoint3d  endPoint = new DPoint3d ();
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                   if (TagMatch (xmlToCG, "startPoint") && ReadTagDPoint3d (xmlToCG, "startPoint", out startPoint))
                       continue;
                   if (TagMatch (xmlToCG, "endPoint") && ReadTagDPoint3d (xmlToCG, "endPoint", out endPoint))
                       continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewLineSegment(startPoint, endPoint);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ILineString methods

        /// <summary>
        /// Unlike PointChain, the items of listOfPoint are read as text points through
        /// ReadDPoint3d, not as nested geometry elements. Any item name is accepted, and a point
        /// that TryParse rejects fails the whole string.
        /// </summary>
        internal static  bool ReadILineString (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "LineString"))
            {
                ILineStringConstruction  construction = xmlToCG.mFactory.NewLineString ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint3d item;
                            if (!ReadDPoint3d (xmlToCG, out  item))
                                return false;
                            construction.AddPoint(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IInterpolatingCurve methods

        /// <summary>
        /// Reads two integer codes, two end vectors, a point list and a knot list, each appended or
        /// set in document order. The points are text points, not nested geometry. The codes are
        /// passed on as parsed integers.
        /// </summary>
        internal static  bool ReadIInterpolatingCurve (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "InterpolatingCurve"))
            {
                IInterpolatingCurveConstruction  construction = xmlToCG.mFactory.NewInterpolatingCurve ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "EndConditionCode"))
                    {
                        int endConditionCode = 0;
                        if (!ReadTagint (xmlToCG, "endConditionCode", out endConditionCode))
                            return false;
                        construction.SetEndConditionCode ( endConditionCode );
                    }
                    else if (TagMatch (xmlToCG, "KnotCode"))
                    {
                        int knotCode = 0;
                        if (!ReadTagint (xmlToCG, "knotCode", out knotCode))
                            return false;
                        construction.SetKnotCode ( knotCode );
                    }
                    else if (TagMatch (xmlToCG, "StartVector"))
                    {
                        DVector3d startVector  = new DVector3d ();
                        if (!ReadTagDVector3d (xmlToCG, "startVector", out startVector))
                            return false;
                        construction.SetStartVector ( startVector );
                    }
                    else if (TagMatch (xmlToCG, "EndVector"))
                    {
                        DVector3d endVector  = new DVector3d ();
                        if (!ReadTagDVector3d (xmlToCG, "endVector", out endVector))
                            return false;
                        construction.SetEndVector ( endVector );
                    }
                    else if (TagMatch (xmlToCG, "listOfPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint3d item;
                            // A rejected point text ends the curve with false; the knot list below
                            // follows the same rule through Readdouble.
                            if (!ReadDPoint3d (xmlToCG, out  item))
                                return false;
                            construction.AddPoint(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfKnot"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            double item;
                            if (!Readdouble (xmlToCG, out  item))
                                return false;
                            construction.AddKnot(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IAdjacentSurfacePatches methods

        /// <summary>
        /// Items of listOfPatch are nested geometry elements requested as ISurfacePatch. An item of
        /// another type is added as null, and an item that produced nothing ends the read.
        /// </summary>
        internal static  bool ReadIAdjacentSurfacePatches (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "AdjacentSurfacePatches"))
            {
                IAdjacentSurfacePatchesConstruction  construction = xmlToCG.mFactory.NewAdjacentSurfacePatches ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfPatch"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ISurfacePatch item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddPatch(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IParametricSurfacePatch methods

        /// <summary>
        /// Reads LoopType, a Surface wrapper requested as IParametricSurface, and a list of curve
        /// chains requested as ICurveChain. A surface of another type is set as null, and list
        /// items follow the same null-on-mismatch rule.
        /// </summary>
        internal static  bool ReadIParametricSurfacePatch (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,"ParametricSurfacePatch"))
            {
                IParametricSurfacePatchConstruction  construction = xmlToCG.mFactory.NewParametricSurfacePatch ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "LoopType"))
                    {
                        LoopType loopType = new LoopType ();
                        // ReadTagLoopType only takes the exact texts "Parity" and
                        // "InteriorToLeft", so any other value aborts the patch.
                        if (!ReadTagLoopType (xmlToCG, "loopType", out loopType))
                            return false;
                        construction.SetLoopType ( loopType );
                    }
                    else if (TagMatch (xmlToCG, "Surface"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						IParametricSurface surface = null;
						object untypedResult;
                        // An empty <Surface></Surface> leaves surface null and SetSurface receives
                        // it; the at-most-one-child rule of the other wrappers holds here too.
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out surface, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetSurface (surface);
                    }
                    else if (TagMatch (xmlToCG, "listOfCurveChain"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ICurveChain item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddCurveChain(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IPolygon methods

        /// <summary>
        /// Points of listOfPoint are text points appended in document order, duplicates included.
        /// Any closing of the ring is up to the data and ValidateConstruction.
        /// </summary>
        internal static  bool ReadIPolygon (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "Polygon"))
            {
                IPolygonConstruction  construction = xmlToCG.mFactory.NewPolygon ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfPoint") )
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint3d item;
                            if (!ReadDPoint3d (xmlToCG, out  item))
                                return false;
                            construction.AddPoint(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICircularDisk methods

        /// <summary>
        /// Collects placement and radius and calls NewCircularDisk without validation. A missing
        /// radius passes 0.0 and a missing placement passes null.
        /// </summary>
        internal static  bool ReadICircularDisk (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "CircularDisk"))
            {
                IPlacement placement = null;
                double radius = 0.0;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewCircularDisk(placement, radius);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IEllipticDisk methods

        /// <summary>
        /// Same as the circular disk with two radii, radiusA and radiusB, each defaulting to 0.0
        /// when absent.
        /// </summary>
        internal static  bool ReadIEllipticDisk (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "EllipticDisk"))
            {
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewEllipticDisk(placement, radiusA, radiusB);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISurfaceBySweptCurve methods

        /// <summary>
        /// Both wrappers, BaseGeometry and RailCurve, are requested as ICurve. A child of another
        /// type is set as null, and a repeated wrapper calls its setter again with the later value.
        /// </summary>
        internal static  bool ReadISurfaceBySweptCurve (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "SurfaceBySweptCurve"))
            {
                ISurfaceBySweptCurveConstruction  construction = xmlToCG.mFactory.NewSurfaceBySweptCurve ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "BaseGeometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ICurve baseGeometry = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out baseGeometry, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetBaseGeometry (baseGeometry);
                    }
                    else if (TagMatch (xmlToCG, "RailCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ICurve railCurve = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out railCurve, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetRailCurve (railCurve);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISurfacePatch methods

        /// <summary>
        /// ExteriorLoop is one wrapped curve chain and listOfHoleLoop appends chains in document
        /// order. Example: two listOfHoleLoop elements of two chains each add four holes. A
        /// repeated ExteriorLoop replaces the earlier loop through a second SetExteriorLoop call.
        /// </summary>
        internal static  bool ReadISurfacePatch (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "SurfacePatch"))
            {
                ISurfacePatchConstruction  construction = xmlToCG.mFactory.NewSurfacePatch ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "ExteriorLoop"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ICurveChain exteriorLoop = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out exteriorLoop, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetExteriorLoop (exteriorLoop);
                    }
                    else if (TagMatch (xmlToCG, "listOfHoleLoop"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ICurveChain item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddHoleLoop(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IBsplineSurface methods

        /// <summary>
        /// Reads orders, closure flags and control-point counts for both directions, plus four flat
        /// lists. All values are passed on as read, and the counts and list lengths are not
        /// compared here. The flat control-point list comes in document order, and how it maps onto
        /// the U and V directions is left to the construction.
        /// </summary>
        internal static  bool ReadIBsplineSurface (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "BsplineSurface"))
            {
                IBsplineSurfaceConstruction  construction = xmlToCG.mFactory.NewBsplineSurface ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "OrderU"))
                    {
                        int orderU = 0;
                        // The tag tested is "OrderU" and the read uses "orderU"; TagMatch's case
                        // folding makes them the same element.
                        if (!ReadTagint (xmlToCG, "orderU", out orderU))
                            return false;
                        construction.SetOrderU ( orderU );
                    }
                    else if (TagMatch (xmlToCG, "ClosedU"))
                    {
                        bool closedU = false;
                        if (!ReadTagbool (xmlToCG, "closedU", out closedU))
                            return false;
                        construction.SetClosedU ( closedU );
                    }
                    else if (TagMatch (xmlToCG, "NumUControlPoint"))
                    {
                        int numUControlPoint = 0;
                        if (!ReadTagint (xmlToCG, "numUControlPoint", out numUControlPoint))
                            return false;
                        construction.SetNumUControlPoint ( numUControlPoint );
                    }
                    else if (TagMatch (xmlToCG, "OrderV"))
                    {
                        int orderV = 0;
                        if (!ReadTagint (xmlToCG, "orderV", out orderV))
                            return false;
                        construction.SetOrderV ( orderV );
                    }
                    else if (TagMatch (xmlToCG, "ClosedV"))
                    {
                        bool closedV = false;
                        if (!ReadTagbool (xmlToCG, "closedV", out closedV))
                            return false;
                        construction.SetClosedV ( closedV );
                    }
                    else if (TagMatch (xmlToCG, "NumVControlPoint"))
                    {
                        int numVControlPoint = 0;
                        if (!ReadTagint (xmlToCG, "numVControlPoint", out numVControlPoint))
                            return false;
                        construction.SetNumVControlPoint ( numVControlPoint );
                    }
                    else if (TagMatch (xmlToCG, "listOfControlPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint3d item;
                            if (!ReadDPoint3d (xmlToCG, out  item))
                                return false;
                            construction.AddControlPoint(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfWeight"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            double item;
                            if (!Readdouble (xmlToCG, out  item))
                                return false;
                            construction.AddWeight(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfKnotU"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            double item;
                            if (!Readdouble (xmlToCG, out  item))
                                return false;
                            construction.AddKnotU(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfKnotV"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            double item;
                            if (!Readdouble (xmlToCG, out  item))
                                return false;
                            construction.AddKnotV(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IIndexedMesh methods

        /// <summary>
        /// Reads eight lists, each appended in document order: coordinates, normals and colors as
        /// text items, parameters as 2D points, and four index lists as integers. The index values
        /// are not compared with the list lengths here. Example:
        /// &lt;listOfCoordIndex&gt;&lt;i&gt;0&lt;/i&gt;&lt;i&gt;1&lt;/i&gt;&lt;i&gt;2&lt;/i&gt;&lt;/listOfCoordIndex&gt;
        /// adds 0, 1 and 2.
        /// </summary>
        internal static  bool ReadIIndexedMesh (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "IndexedMesh"))
            {
                IIndexedMeshConstruction  construction = xmlToCG.mFactory.NewIndexedMesh ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfCoord"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint3d item;
                            if (!ReadDPoint3d (xmlToCG, out  item))
                                return false;
                            construction.AddCoord(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfCoordIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            int item;
                            // Index text that is not an integer, or lies outside the int range,
                            // throws from int.Parse instead of returning false.
                            if (!Readint (xmlToCG, out  item))
                                return false;
                            construction.AddCoordIndex(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfParam"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DPoint2d item;
                            // Parameters use the ref overload of TryParse through ReadDPoint2d; a
                            // rejected item ends the mesh with false.
                            if (!ReadDPoint2d (xmlToCG, out  item))
                                return false;
                            construction.AddParam(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfParamIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            int item;
                            if (!Readint (xmlToCG, out  item))
                                return false;
                            construction.AddParamIndex(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfNormal"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DVector3d item;
                            if (!ReadDVector3d (xmlToCG, out  item))
                                return false;
                            construction.AddNormal(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfNormalIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            int item;
                            if (!Readint (xmlToCG, out  item))
                                return false;
                            construction.AddNormalIndex(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfColor"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            DVector3d item;
                            // Colors are read with the same vector parser as normals, so each
                            // color item needs the text layout that TryParse accepts for a
                            // DVector3d.
                            if (!ReadDVector3d (xmlToCG, out  item))
                                return false;
                            construction.AddColor(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (TagMatch (xmlToCG, "listOfColorIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            int item;
                            if (!Readint (xmlToCG, out  item))
                                return false;
                            construction.AddColorIndex(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IBlock methods

        /// <summary>
        /// Collects placement, two corners and bSolidFlag in any order and calls NewBlock without
        /// validation. A missing flag passes false and missing corners pass their
        /// default-constructed values.
        /// </summary>
        internal static  bool ReadIBlock (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "Block"))
            {
                IPlacement placement = null;
                DPoint3d  cornerA = new DPoint3d ();
                DPoint3d  cornerB = new DPoint3d ();
                bool bSolidFlag = false;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "cornerA") && ReadTagDPoint3d (xmlToCG, "cornerA", out cornerA))
                        continue;
                    if (TagMatch (xmlToCG, "cornerB") && ReadTagDPoint3d (xmlToCG, "cornerB", out cornerB))
                        continue;
                    if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewBlock(placement, cornerA, cornerB, bSolidFlag);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICircularCone methods

        /// <summary>
        /// Collects placement, height, two radii and bSolidFlag and calls NewCircularCone without
        /// validation. Example: only &lt;height&gt;2&lt;/height&gt; and
        /// &lt;radiusA&gt;1&lt;/radiusA&gt; yields NewCircularCone(null, 2.0, 1.0, 0.0, false).
        /// </summary>
        internal static  bool ReadICircularCone (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "CircularCone"))
            {
                IPlacement placement = null;
                double height = 0.0;
                double radiusA = 0.0;
                double radiusB = 0.0;
                bool bSolidFlag = false;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "height") && ReadTagdouble(xmlToCG, "height", out height))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB))
                        continue;
                    if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
					
						continue;
					return false;
				
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewCircularCone(placement, height, radiusA, radiusB, bSolidFlag);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICircularCylinder methods

        /// <summary>
        /// Collects placement, height, a single radius and bSolidFlag and calls NewCircularCylinder
        /// without validation; absent numbers pass 0.0.
        /// </summary>
        internal static  bool ReadICircularCylinder (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "CircularCylinder"))
            {
                IPlacement placement = null;
                double height = 0.0;
                double radius = 0.0;
                bool bSolidFlag = false;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "height") && ReadTagdouble(xmlToCG, "height", out height))
                        continue;
                    if (TagMatch (xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius))
                        continue;
                    if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewCircularCylinder(placement, height, radius, bSolidFlag);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISolidBySweptSurface methods

        /// <summary>
        /// BaseGeometry is requested as ISurface and RailCurve as ICurve. Each wrapper sets null
        /// when it is empty or holds an object of another type, and the result is
        /// ValidateConstruction's answer.
        /// </summary>
        internal static  bool ReadISolidBySweptSurface (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "SolidBySweptSurface"))
            {
                ISolidBySweptSurfaceConstruction  construction = xmlToCG.mFactory.NewSolidBySweptSurface ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "BaseGeometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ISurface baseGeometry = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out baseGeometry, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetBaseGeometry (baseGeometry);
                    }
                    else if (TagMatch (xmlToCG, "RailCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ICurve railCurve = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out railCurve, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetRailCurve (railCurve);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISkewedCone methods

        /// <summary>
        /// Collects placement, centerB, two radii and bSolidFlag and calls NewSkewedCone without
        /// validation. centerB is a text point parsed by XmlFormatter.TryParse.
        /// </summary>
        internal static  bool ReadISkewedCone (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "SkewedCone"))
            {
                IPlacement placement = null;
                DPoint3d  centerB = new DPoint3d ();
                double radiusA = 0.0;
                double radiusB = 0.0;
                bool bSolidFlag = false;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "centerB") && ReadTagDPoint3d (xmlToCG, "centerB", out centerB))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB))
                        continue;
                    if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewSkewedCone(placement, centerB, radiusA, radiusB, bSolidFlag);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISphere methods

        /// <summary>
        /// Collects placement and radius and calls NewSphere without validation; a sphere with no
        /// radius child passes 0.0.
        /// </summary>
        internal static  bool ReadISphere (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "Sphere"))
            {
                IPlacement placement = null;
                double radius = 0.0;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewSphere(placement, radius);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ITorusPipe methods

        /// <summary>
        /// Collects placement, two radii, two angles and bSolidFlag and calls NewTorusPipe without
        /// validation. The angles go through StringToAngle, so
        /// &lt;sweepAngle&gt;180&lt;/sweepAngle&gt; becomes Angle.FromDegrees(180.0).
        /// </summary>
        internal static  bool ReadITorusPipe (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "TorusPipe"))
            {
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                Angle startAngle = new Angle ();
                Angle sweepAngle = new Angle ();
                bool bSolidFlag = false;
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB))
                        continue;
                    if (TagMatch (xmlToCG, "startAngle") && ReadTagAngle(xmlToCG, "startAngle", out startAngle))
                        continue;
                    if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle))
                        continue;
                    if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag))
                        continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewTorusPipe(placement, radiusA, radiusB, startAngle, sweepAngle, bSolidFlag);
                return true;
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IShelledSolid methods

        /// <summary>
        /// The only field is the BoundingSurface wrapper, requested as ISurface. Other children are
        /// skipped, and a repeated wrapper calls SetBoundingSurface again.
        /// </summary>
        internal static  bool ReadIShelledSolid (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "ShelledSolid"))
            {
                IShelledSolidConstruction  construction = xmlToCG.mFactory.NewShelledSolid ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "BoundingSurface"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						ISurface boundingSurface = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out boundingSurface, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetBoundingSurface (boundingSurface);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISharedGroupDef methods

        /// <summary>
        /// Reads Name as raw text (empty for &lt;Name/&gt;) and one wrapped geometry of any table
        /// type. Both go to their setters in document order before ValidateConstruction decides the
        /// return.
        /// </summary>
        internal static  bool ReadISharedGroupDef (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "SharedGroupDef"))
            {
                ISharedGroupDefConstruction  construction = xmlToCG.mFactory.NewSharedGroupDef ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "Name"))
                    {
                        string name = null;
                        if (!ReadTagString (xmlToCG, "name", out name))
                            return false;
                        construction.SetName ( name );
                    }
                    else if (TagMatch (xmlToCG, "Geometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;

						IGeometry geometry = null;
						object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent(out geometry, out untypedResult) && untypedResult == null)
                            return false;
                        xmlToCG.ReadEndElement ();
                        construction.SetGeometry (geometry);
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IGroup methods

        /// <summary>
        /// Members of listOfMember are requested as IGeometry, so every object the recursion yields
        /// is added as itself. Only a member that produced nothing, such as an unknown element
        /// name, ends the read.
        /// </summary>
        internal static  bool ReadIGroup (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "Group"))
            {
                IGroupConstruction  construction = xmlToCG.mFactory.NewGroup ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfMember") )
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            IGeometry item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddMember(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ICurveGroup methods

        /// <summary>
        /// Members are requested as ICurve. A member that decodes to other geometry is added as
        /// null instead of failing the group.
        /// </summary>
        internal static  bool ReadICurveGroup (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "CurveGroup"))
            {
                ICurveGroupConstruction  construction = xmlToCG.mFactory.NewCurveGroup ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfCurve") )
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ICurve item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddCurve(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IPointGroup methods

        /// <summary>
        /// Members are requested as IPoint, with the same null-on-mismatch rule as the other typed
        /// groups.
        /// </summary>
        internal static  bool ReadIPointGroup (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "PointGroup"))
            {
                IPointGroupConstruction  construction = xmlToCG.mFactory.NewPointGroup ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfMember"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            IPoint item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddMember(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISurfaceGroup methods

        /// <summary>
        /// Members of listOfSurface are requested as ISurface and appended in document order.
        /// </summary>
        internal static  bool ReadISurfaceGroup (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "SurfaceGroup"))
            {
                ISurfaceGroupConstruction  construction = xmlToCG.mFactory.NewSurfaceGroup ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG,  "listOfSurface") )
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ISurface item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null )
                                return false;
                            construction.AddSurface(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- ISolidGroup methods

        /// <summary>
        /// Members of listOfSolid are requested as ISolid and appended in document order; an empty
        /// &lt;listOfSolid/&gt; adds nothing.
        /// </summary>
        internal static  bool ReadISolidGroup (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "SolidGroup"))
            {
                ISolidGroupConstruction  construction = xmlToCG.mFactory.NewSolidGroup ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {
                    if (TagMatch (xmlToCG, "listOfSolid") )
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            ISolid item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddSolid(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IOperation methods

        /// <summary>
        /// Reads Name as raw text and appends listOfMember items as IGeometry. Several listOfMember
        /// elements add to the same member list in document order.
        /// </summary>
        internal static  bool ReadIOperation (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG, "Operation"))
            {
                IOperationConstruction  construction = xmlToCG.mFactory.NewOperation ();
                xmlToCG.Read();

                while(xmlToCG.IsStartElement ())
                {

                    if (TagMatch (xmlToCG, "Name"))
                    {
                        string name = null;
                        if (!ReadTagString (xmlToCG, "name", out name))
                            return false;
                        construction.SetName ( name );
                    }
                    else if (TagMatch (xmlToCG, "listOfMember"))
                    {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read();
                            continue;
                            }
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                        {
                            IGeometry item;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent(out item, out untypedResult) && untypedResult == null)
                                return false;
                            construction.AddMember(item);
                        }
                        xmlToCG.ReadEndElement();
                    }
					else if (!xmlToCG.SkipUnexpectedTag())
						return false;
                }
                xmlToCG.ReadEndElement();

                result = construction;
                return construction.ValidateConstruction ();
            }
            return false;
        }
        #endregion

        #region  Element Methods -- IVector methods

        /// <summary>
        /// Collects xyz as a point and vector as a vector in any order and calls NewVector without
        /// validation. A missing child passes its default-constructed value.
        /// </summary>
        internal static  bool ReadIVector (XmlToCG xmlToCG,  out IGeometry result)
        {
            result = null;
            if (TagMatch (xmlToCG,  "Vector"))
            {
                DPoint3d  xyz = new DPoint3d ();
                DVector3d  vector = new DVector3d ();
                xmlToCG.Read();
                while(xmlToCG.IsStartElement ())
                {
                   if (TagMatch (xmlToCG, "xyz") && ReadTagDPoint3d (xmlToCG, "xyz", out xyz))
                       continue;
                   if (TagMatch (xmlToCG, "vector") && ReadTagDVector3d (xmlToCG, "vector", out vector))
                       continue;
					if (xmlToCG.SkipUnexpectedTag())
						continue;
					return false;
                }
                xmlToCG.ReadEndElement();
                result = xmlToCG.mFactory.NewVector(xyz, vector);
                return true;
            }
            return false;
        }
        #endregion
        #region Tagged Polymorph Element Method -- IPoint methods.

        /// <summary>
        /// Accepts only the six names in its own table and returns false, without moving, for
        /// anything else. If the element reader succeeds but its object is not an IPoint, the cast
        /// yields null and the method still returns true. Unlike ReadIGeometry it does not collect
        /// ExtendedData attributes.
        /// </summary>
        internal static bool ReadIPoint (XmlToCG xmlToCG, out IPoint result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_IPoint.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_IPoint [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as IPoint;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// Maps element names to the same reader methods that the IGeometry table uses, so a name
        /// decodes identically whichever table dispatches it.
        /// </summary>
        static ParseDictionary InitParseTable_IPoint ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("PointChain", new D_RecursiveDeserializer (ReadIPointChain));
            parseTable.Add ("SharedGroupInstance", new D_RecursiveDeserializer (ReadISharedGroupInstance));
            parseTable.Add ("TransformedGeometry", new D_RecursiveDeserializer (ReadITransformedGeometry));
            parseTable.Add ("Coordinate", new D_RecursiveDeserializer (ReadICoordinate));
            parseTable.Add ("SingleLineText", new D_RecursiveDeserializer (ReadISingleLineText));
            parseTable.Add ("Vector", new D_RecursiveDeserializer (ReadIVector));
            return parseTable;
            }
        /// <summary>
        /// Static field initializers run in textual order before any static field of the class is
        /// first used, so the table exists before ReadIPoint looks at it.
        /// </summary>
        static ParseDictionary sParseTable_IPoint = InitParseTable_IPoint ();
        #endregion
        #region Tagged Polymorph Element Method -- ISinglePoint methods.

        /// <summary>
        /// Same dispatch-and-cast pattern as ReadIPoint over five names; PointChain is the one
        /// IPoint name left out.
        /// </summary>
        internal static bool ReadISinglePoint (XmlToCG xmlToCG, out ISinglePoint result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_ISinglePoint.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_ISinglePoint [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as ISinglePoint;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// Five entries: the IPoint table without PointChain.
        /// </summary>
        static ParseDictionary InitParseTable_ISinglePoint ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("SharedGroupInstance", new D_RecursiveDeserializer (ReadISharedGroupInstance));
            parseTable.Add ("TransformedGeometry", new D_RecursiveDeserializer (ReadITransformedGeometry));
            parseTable.Add ("Coordinate", new D_RecursiveDeserializer (ReadICoordinate));
            parseTable.Add ("SingleLineText", new D_RecursiveDeserializer (ReadISingleLineText));
            parseTable.Add ("Vector", new D_RecursiveDeserializer (ReadIVector));
            return parseTable;
            }
        static ParseDictionary sParseTable_ISinglePoint = InitParseTable_ISinglePoint ();
        #endregion
        #region Tagged Polymorph Element Method -- ICurve methods.

        /// <summary>
        /// Same dispatch-and-cast pattern over eleven curve names. A reader that succeeds with a
        /// non-ICurve object yields true with result null.
        /// </summary>
        internal static bool ReadICurve (XmlToCG xmlToCG, out ICurve result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_ICurve.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_ICurve [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as ICurve;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// Eleven entries, from CurveReference through InterpolatingCurve, in the same order as in
        /// the IGeometry table.
        /// </summary>
        static ParseDictionary InitParseTable_ICurve ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("CurveReference", new D_RecursiveDeserializer (ReadICurveReference));
            parseTable.Add ("CurveChain", new D_RecursiveDeserializer (ReadICurveChain));
            parseTable.Add ("BsplineCurve", new D_RecursiveDeserializer (ReadIBsplineCurve));
            parseTable.Add ("CircularArc", new D_RecursiveDeserializer (ReadICircularArc));
            parseTable.Add ("Spiral", new D_RecursiveDeserializer (ReadISpiral));
            parseTable.Add ("TransitionSpiral", new D_RecursiveDeserializer (ReadITransitionSpiral));
            parseTable.Add ("PrimitiveCurveReference", new D_RecursiveDeserializer (ReadIPrimitiveCurveReference));
            parseTable.Add ("EllipticArc", new D_RecursiveDeserializer (ReadIEllipticArc));
            parseTable.Add ("LineSegment", new D_RecursiveDeserializer (ReadILineSegment));
            parseTable.Add ("LineString", new D_RecursiveDeserializer (ReadILineString));
            parseTable.Add ("InterpolatingCurve", new D_RecursiveDeserializer (ReadIInterpolatingCurve));
            return parseTable;
            }
        static ParseDictionary sParseTable_ICurve = InitParseTable_ICurve ();
        #endregion
        #region Tagged Polymorph Element Method -- IPrimitiveCurve methods.

        /// <summary>
        /// Same pattern over nine names: the ICurve table without CurveReference and CurveChain.
        /// </summary>
        internal static bool ReadIPrimitiveCurve (XmlToCG xmlToCG, out IPrimitiveCurve result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_IPrimitiveCurve.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_IPrimitiveCurve [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as IPrimitiveCurve;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// Nine entries; a name added to ICurve is not picked up here unless it is added
        /// separately.
        /// </summary>
        static ParseDictionary InitParseTable_IPrimitiveCurve ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("BsplineCurve", new D_RecursiveDeserializer (ReadIBsplineCurve));
            parseTable.Add ("CircularArc", new D_RecursiveDeserializer (ReadICircularArc));
            parseTable.Add ("Spiral", new D_RecursiveDeserializer (ReadISpiral));
            parseTable.Add ("TransitionSpiral", new D_RecursiveDeserializer (ReadITransitionSpiral));
            parseTable.Add ("PrimitiveCurveReference", new D_RecursiveDeserializer (ReadIPrimitiveCurveReference));
            parseTable.Add ("EllipticArc", new D_RecursiveDeserializer (ReadIEllipticArc));
            parseTable.Add ("LineSegment", new D_RecursiveDeserializer (ReadILineSegment));
            parseTable.Add ("LineString", new D_RecursiveDeserializer (ReadILineString));
            parseTable.Add ("InterpolatingCurve", new D_RecursiveDeserializer (ReadIInterpolatingCurve));
            return parseTable;
            }
        static ParseDictionary sParseTable_IPrimitiveCurve = InitParseTable_IPrimitiveCurve ();
        #endregion
        #region Tagged Polymorph Element Method -- ISurface methods.

        /// <summary>
        /// Same dispatch-and-cast pattern over the nine surface names.
        /// </summary>
        internal static bool ReadISurface (XmlToCG xmlToCG, out ISurface result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_ISurface.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_ISurface [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as ISurface;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// Nine entries, from AdjacentSurfacePatches through IndexedMesh.
        /// </summary>
        static ParseDictionary InitParseTable_ISurface ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("AdjacentSurfacePatches", new D_RecursiveDeserializer (ReadIAdjacentSurfacePatches));
            parseTable.Add ("ParametricSurfacePatch", new D_RecursiveDeserializer (ReadIParametricSurfacePatch));
            parseTable.Add ("Polygon", new D_RecursiveDeserializer (ReadIPolygon));
            parseTable.Add ("CircularDisk", new D_RecursiveDeserializer (ReadICircularDisk));
            parseTable.Add ("EllipticDisk", new D_RecursiveDeserializer (ReadIEllipticDisk));
            parseTable.Add ("SurfaceBySweptCurve", new D_RecursiveDeserializer (ReadISurfaceBySweptCurve));
            parseTable.Add ("SurfacePatch", new D_RecursiveDeserializer (ReadISurfacePatch));
            parseTable.Add ("BsplineSurface", new D_RecursiveDeserializer (ReadIBsplineSurface));
            parseTable.Add ("IndexedMesh", new D_RecursiveDeserializer (ReadIIndexedMesh));
            return parseTable;
            }
        static ParseDictionary sParseTable_ISurface = InitParseTable_ISurface ();
        #endregion
        #region Tagged Polymorph Element Method -- IParametricSurface methods.

        /// <summary>
        /// Same pattern with a single accepted name, so any other element returns false without the
        /// reader moving.
        /// </summary>
        internal static bool ReadIParametricSurface (XmlToCG xmlToCG, out IParametricSurface result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_IParametricSurface.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_IParametricSurface [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as IParametricSurface;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// The only entry is BsplineSurface.
        /// </summary>
        static ParseDictionary InitParseTable_IParametricSurface ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("BsplineSurface", new D_RecursiveDeserializer (ReadIBsplineSurface));
            return parseTable;
            }
        static ParseDictionary sParseTable_IParametricSurface = InitParseTable_IParametricSurface ();
        #endregion
        #region Tagged Polymorph Element Method -- ISolid methods.

        /// <summary>
        /// Same dispatch-and-cast pattern over the eight solid names.
        /// </summary>
        internal static bool ReadISolid (XmlToCG xmlToCG, out ISolid result)
            {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_ISolid.ContainsKey (xmlToCG.mReader.Name))
                {
                IGeometry untypedResult;
                ok = sParseTable_ISolid [xmlToCG.mReader.Name] (xmlToCG, out untypedResult);
                if (ok)
                    {
                    result = untypedResult as ISolid;
                    return true;
                    }
                }
            return ok;
            }

        /// <summary>
        /// Eight entries, from Block through ShelledSolid.
        /// </summary>
        static ParseDictionary InitParseTable_ISolid ()
            {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("Block", new D_RecursiveDeserializer (ReadIBlock));
            parseTable.Add ("CircularCone", new D_RecursiveDeserializer (ReadICircularCone));
            parseTable.Add ("CircularCylinder", new D_RecursiveDeserializer (ReadICircularCylinder));
            parseTable.Add ("SolidBySweptSurface", new D_RecursiveDeserializer (ReadISolidBySweptSurface));
            parseTable.Add ("SkewedCone", new D_RecursiveDeserializer (ReadISkewedCone));
            parseTable.Add ("Sphere", new D_RecursiveDeserializer (ReadISphere));
            parseTable.Add ("TorusPipe", new D_RecursiveDeserializer (ReadITorusPipe));
            parseTable.Add ("ShelledSolid", new D_RecursiveDeserializer (ReadIShelledSolid));
            return parseTable;
            }
        static ParseDictionary sParseTable_ISolid = InitParseTable_ISolid ();
        #endregion
        #region Tagged Polymorph Element Method -- Base methods.

        /// <summary>
        /// Main dispatch used by Deserialize and RecurseToContent. When the reader is not on a
        /// start element, or the name is not a table key, it returns false with null and the reader
        /// unmoved. Otherwise it gathers ExtendedData attributes, lets the matching reader consume
        /// the element, attaches the gathered values and returns that reader's bool.
        /// </summary>
        public static bool ReadIGeometry (XmlToCG xmlToCG, out IGeometry result)
        {
            result = null;
            bool ok = false;
            if (xmlToCG.mReader.IsStartElement () && sParseTable_IGeometry.ContainsKey (xmlToCG.mReader.Name))
                {
                // the geometry's named text values that CGToXml writes as ExtendedData.<key> attributes
                var extendedData = new System.Collections.Generic.Dictionary<string, string> ();
                // The attributes have to be read now, because once the element reader steps into
                // the children they are out of reach. Example: ExtendedData.layer="3" gives key
                // "layer" and value "3". Attributes without the prefix, such as namespace
                // declarations, are ignored.
                for (bool more = xmlToCG.mReader.MoveToFirstAttribute (); more; more = xmlToCG.mReader.MoveToNextAttribute ())
                    if (xmlToCG.mReader.Name.StartsWith ("ExtendedData."))
                        extendedData[xmlToCG.mReader.Name.Substring ("ExtendedData.".Length)] = xmlToCG.mReader.Value;
                // MoveToElement returns from the last attribute to the element node. Without it,
                // Name would be an attribute name, the lookup below would fail and the reader's
                // TagMatch would not match. With no attributes the reader never left the element
                // and the call does nothing.
                xmlToCG.mReader.MoveToElement ();
                // The name is read again here, after MoveToElement, and the chosen reader consumes
                // the whole element through its end tag.
                ok = sParseTable_IGeometry[xmlToCG.mReader.Name] (xmlToCG, out result);
                // Values are attached after the element is built, even when the reader returned
                // false, as long as result is non-null and IExtendable. With a null or
                // non-extendable result they are dropped. Keys cannot repeat, since well-formed
                // XML forbids two attributes with the same name on one element.
                foreach (var value in extendedData)
                    if (result is IExtendable)
                        ((IExtendable)result).ExtendedDataValueSetter.Add (value.Key, value.Value);
                if (ok)
                    return true;
                }
            return ok;
        }

        /// <summary>
        /// Master table of 41 names: the union of the point, curve, surface and solid tables plus
        /// SharedGroupDef, the five group kinds and Operation. CanDeserialize checks names against
        /// this table as well. A new element type therefore needs an entry here before either
        /// ReadIGeometry or CanDeserialize accepts it.
        /// </summary>
        static ParseDictionary InitParseTable_IGeometry ()
        {
            ParseDictionary  parseTable = new ParseDictionary  () ;
            parseTable.Add ("PointChain", new D_RecursiveDeserializer (ReadIPointChain));
            parseTable.Add ("SharedGroupInstance", new D_RecursiveDeserializer (ReadISharedGroupInstance));
            parseTable.Add ("TransformedGeometry", new D_RecursiveDeserializer (ReadITransformedGeometry));
            parseTable.Add ("Coordinate", new D_RecursiveDeserializer (ReadICoordinate));
            parseTable.Add ("SingleLineText", new D_RecursiveDeserializer (ReadISingleLineText));
            parseTable.Add ("Vector", new D_RecursiveDeserializer (ReadIVector));
            parseTable.Add ("CurveReference", new D_RecursiveDeserializer (ReadICurveReference));
            parseTable.Add ("CurveChain", new D_RecursiveDeserializer (ReadICurveChain));
            parseTable.Add ("BsplineCurve", new D_RecursiveDeserializer (ReadIBsplineCurve));
            parseTable.Add ("CircularArc", new D_RecursiveDeserializer (ReadICircularArc));
            parseTable.Add ("Spiral", new D_RecursiveDeserializer (ReadISpiral));
            parseTable.Add ("TransitionSpiral", new D_RecursiveDeserializer (ReadITransitionSpiral));
            parseTable.Add ("PrimitiveCurveReference", new D_RecursiveDeserializer (ReadIPrimitiveCurveReference));
            parseTable.Add ("EllipticArc", new D_RecursiveDeserializer (ReadIEllipticArc));
            parseTable.Add ("LineSegment", new D_RecursiveDeserializer (ReadILineSegment));
            parseTable.Add ("LineString", new D_RecursiveDeserializer (ReadILineString));
            parseTable.Add ("InterpolatingCurve", new D_RecursiveDeserializer (ReadIInterpolatingCurve));
            parseTable.Add ("AdjacentSurfacePatches", new D_RecursiveDeserializer (ReadIAdjacentSurfacePatches));
            parseTable.Add ("ParametricSurfacePatch", new D_RecursiveDeserializer (ReadIParametricSurfacePatch));
            parseTable.Add ("Polygon", new D_RecursiveDeserializer (ReadIPolygon));
            parseTable.Add ("CircularDisk", new D_RecursiveDeserializer (ReadICircularDisk));
            parseTable.Add ("EllipticDisk", new D_RecursiveDeserializer (ReadIEllipticDisk));
            parseTable.Add ("SurfaceBySweptCurve", new D_RecursiveDeserializer (ReadISurfaceBySweptCurve));
            parseTable.Add ("SurfacePatch", new D_RecursiveDeserializer (ReadISurfacePatch));
            parseTable.Add ("BsplineSurface", new D_RecursiveDeserializer (ReadIBsplineSurface));
            parseTable.Add ("IndexedMesh", new D_RecursiveDeserializer (ReadIIndexedMesh));
            parseTable.Add ("Block", new D_RecursiveDeserializer (ReadIBlock));
            parseTable.Add ("CircularCone", new D_RecursiveDeserializer (ReadICircularCone));
            parseTable.Add ("CircularCylinder", new D_RecursiveDeserializer (ReadICircularCylinder));
            parseTable.Add ("SolidBySweptSurface", new D_RecursiveDeserializer (ReadISolidBySweptSurface));
            parseTable.Add ("SkewedCone", new D_RecursiveDeserializer (ReadISkewedCone));
            parseTable.Add ("Sphere", new D_RecursiveDeserializer (ReadISphere));
            parseTable.Add ("TorusPipe", new D_RecursiveDeserializer (ReadITorusPipe));
            parseTable.Add ("ShelledSolid", new D_RecursiveDeserializer (ReadIShelledSolid));
            parseTable.Add ("SharedGroupDef", new D_RecursiveDeserializer (ReadISharedGroupDef));
            parseTable.Add ("Group", new D_RecursiveDeserializer (ReadIGroup));
            parseTable.Add ("CurveGroup", new D_RecursiveDeserializer (ReadICurveGroup));
            parseTable.Add ("PointGroup", new D_RecursiveDeserializer (ReadIPointGroup));
            parseTable.Add ("SurfaceGroup", new D_RecursiveDeserializer (ReadISurfaceGroup));
            parseTable.Add ("SolidGroup", new D_RecursiveDeserializer (ReadISolidGroup));
            parseTable.Add ("Operation", new D_RecursiveDeserializer (ReadIOperation));
            return parseTable;
        }
        /// <summary>
        /// Initialized last in textual order but, like the other tables, before any static member
        /// of the class is first used, so CanDeserialize and ReadIGeometry see it filled.
        /// </summary>
        static ParseDictionary sParseTable_IGeometry = InitParseTable_IGeometry ();
        #endregion
    }
}
