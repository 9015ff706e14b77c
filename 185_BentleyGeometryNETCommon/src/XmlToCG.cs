/*
 * Reads geometry objects from XML through an XmlReader and builds them with an AbstractFactory. A
 * dispatch table maps each element name to a static Read method. Each method checks its own tag,
 * walks the child elements in any order and parses leaf text with invariant-culture helpers or
 * XmlFormatter. It then either passes the collected values to a factory New method or fills a
 * construction object and returns its ValidateConstruction result. Nested geometry children go
 * through RecurseToContent, which uses an optional primary deserializer or falls back to
 * ReadIGeometry. The shared state is the reader position: on success, each Read method starts on
 * its own start tag and leaves the reader just past its end tag.
 */
using System;
using System.Globalization;
using System.Xml;

using Bentley.Collections;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Reads IGeometry objects from their XML format.
    /// </summary>
    public partial class XmlToCG
        {
        #region Private members

        // The AbstractFactory to use when parsing XML.
        private AbstractFactory    mFactory;
        // The XmlReader holding the XML to parse.
        private XmlReader          mReader;
        // Optional params provided by user during deserialization.
        private IExtendedParameters mExtendedParameters;

        /// <summary>
        /// When this is set, RecurseToContent hands every nested child element to this delegate
        /// instead of ReadIGeometry, together with mReader and mExtendedParameters. Only the
        /// three-argument constructor assigns it. CanDeserialize reads it from any instance it
        /// finds in the extended parameters and uses it in place of its own argument.
        /// </summary>
        private D_Deserializer      mPrimaryDeserializer;
        /// <summary>
        /// This is true only after the three-argument constructor or an explicit set through
        /// NamespaceRequired. RecurseToContent clears it while each nested child is read and then
        /// restores it. CanDeserialize checks it to decide whether a tag without the default
        /// namespace may still be accepted by name alone.
        /// </summary>
        private bool                mNamespaceRequired;
        #endregion

        #region Wrappers for .NET XmlReader with notable exceptions
        /// <summary>
        /// Advances one node and, if a node was read, calls MoveToContent to skip whitespace,
        /// comments and processing instructions. After a true return the reader sits on an element,
        /// an end tag or text. At the end of input it returns false and MoveToContent is not
        /// called.
        /// </summary>
        private bool Read ()
            {
            bool   bData = mReader.Read ();
            if (bData)
                {
                mReader.MoveToContent ();
                }
            return bData;
            }

        /// <summary>
        /// True only when the reader is on a closing tag. The wrapper branches use it to recognise
        /// a wrapper with nothing inside. For &lt;Geometry&gt;&lt;/Geometry&gt; the first Read
        /// lands directly on &lt;/Geometry&gt;, so the recursive read is skipped and null is passed
        /// on.
        /// </summary>
        private bool IsEndElement ()
            {
            return XmlNodeType.EndElement == mReader.NodeType;
            }

        /// <summary>
        /// XmlReader.ReadEndElement throws XmlException unless the current node is an end tag, so
        /// every caller must already have consumed all children of the element it is closing. The
        /// following MoveToContent puts the reader on the next sibling or the parent's end tag.
        /// That is what the enclosing IsStartElement loop tests next.
        /// </summary>
        private void ReadEndElement ()
            {
            mReader.ReadEndElement ();
            mReader.MoveToContent ();
            }

        // Returns true if the current  node is an element.
        // Calls MoveToContent() to do this.
        // Returns false only when we are not in an element or the end of reading.
        private bool IsStartElement ()
            {
            // Because this only calls MoveToContent, it never steps past an element. It can
            // therefore be called repeatedly as a loop test without consuming anything.
            return mReader.IsStartElement ();
            }
        // Returns true if the current node is an element that does is an empty element.
        // An example is <elt />.
        // When the current node is not an element, it returns false.
        private bool IsEmptyElement
            {
            // A self-closing element has no separate end tag. This is why every list and wrapper
            // branch calls Read rather than ReadEndElement when this property is true.
            get { return mReader.IsEmptyElement; }
            }

        #endregion

        #region Property Interface

        /// <summary>
        /// Gets and sets whether or not xmlns declaration is required when reading tags.
        /// </summary>
        public bool NamespaceRequired
            {
            // The two-argument and one-argument constructors leave this false, and the
            // three-argument constructor sets it true. The setting matters only when this instance
            // is found in the extended parameters passed to CanDeserialize, and RecurseToContent
            // overrides it while a nested child is read.
            get { return mNamespaceRequired; }
            set { mNamespaceRequired = value; }
            }
        #endregion

        #region Various reading methods and table driven top-level switches

        #region helpers with boolean return and "out" argument to std::string dest

        /// <summary>
        /// Parses source as a number of degrees using invariant-culture rules. "90" gives
        /// Angle.FromDegrees(90), and "2.5" is read with a period as the decimal separator under
        /// any current culture. The method returns true on success. Malformed text throws from
        /// double.Parse instead of returning false.
        /// </summary>
        internal static bool StringToAngle (out Angle dest, string source)
            {
            dest = Angle.FromDegrees (double.Parse (source, NumberFormatInfo.InvariantInfo));
            return true;
            }

        /// <summary>
        /// Accepts only the exact lowercase spellings "true" and "false". Anything else, such as
        /// "True" or "1", sets dest to false and returns false. ReadTagbool and Readbool pass that
        /// false on to their callers.
        /// </summary>
        internal static bool StringToBool (out bool dest, string source)
            {
            if (source == "true")
                {
                dest = true;
                return true;
                }

            if (source == "false")
                {
                dest = false;
                return true;
                }

            dest = false;
            return false;
            }

        /// <summary>
        /// Parses with the invariant culture and returns true or throws, so the return value never
        /// reports a bad number. "abc" raises FormatException and a null source raises
        /// ArgumentNullException. When the read began in Deserialize, that catch turns the
        /// exception into a null result.
        /// </summary>
        internal static bool StringToDouble (out double dest, string source)
            {
            dest = double.Parse (source, NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// Uses the Guid string constructor. Text not in a recognised Guid layout throws
        /// FormatException, and null throws ArgumentNullException. On success it returns true.
        /// </summary>
        internal static bool StringToGuid (out Guid dest, string source)
            {
            dest = new Guid (source);
            return true;
            }

        /// <summary>
        /// Invariant-culture 64-bit parse. Text outside the Int64 range throws OverflowException
        /// instead of returning false.
        /// </summary>
        internal static bool StringToInt64 (out Int64 dest, string source)
            {
            dest = Int64.Parse (source, NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// Invariant-culture 32-bit parse, used for orders, codes, counts, indices and
        /// justification. "3000000000" exceeds int.MaxValue and throws OverflowException. "1.0"
        /// throws FormatException, so integer fields must be written without a decimal point.
        /// </summary>
        internal static bool StringToInt (out int dest, string source)
            {
            dest = int.Parse (source, NumberFormatInfo.InvariantInfo);
            return true;
            }
        #endregion


        #region helpers used only to parse inside complex structures
        // The following Read... logic all is written to be specific about exact expected tags,
        //  in case we want to go to a schema-verified mode.
        // This avoids the need for the "LooksLikeX" logic at the start of a read.
        // That logic can become problematic when inserting new element of derived classes.

        protected static bool TagMatch (XmlToCG xmlToCG, string expectedTagName)
            {
            // Compares the reader's qualified Name with OrdinalIgnoreCase. A branch that tests
            // "SharedGroupName" and then reads with "sharedGroupName" still matches the same
            // element. A prefixed name such as "g:Coordinate" does not match "Coordinate", because
            // Name includes the prefix.
            return 0 == String.Compare (expectedTagName, xmlToCG.mReader.Name, StringComparison.OrdinalIgnoreCase);
            }

        /// <summary>
        /// When the tag does not match, returns false without moving the reader. On a match the
        /// element is always consumed: a self-closing element yields an empty string, and any other
        /// element yields its text with its end tag consumed. The method reports true whenever that
        /// text is non-null.
        /// </summary>
        protected static bool ReadTagString (XmlToCG xmlToCG, string expectedTagName, out string result)
            {
            result = null;
            if (TagMatch (xmlToCG, expectedTagName))
                {
                if (xmlToCG.IsEmptyElement)
                    {
                    xmlToCG.Read ();
                    result = "";
                    }
                else
                    {
                    // ReadString gathers the element's text and stops at the next markup, which
                    // here must be the end tag that ReadEndElement then consumes.
                    result = xmlToCG.mReader.ReadString ();
                    xmlToCG.ReadEndElement ();
                    }
                return null != result;
                }
            return false;
            }

        /// <summary>
        /// Reads an XML formatted point with tag expectedTagName.
        /// If it does not conform, return false.
        /// </summary>
        protected static bool ReadTagDPoint3d (XmlToCG xmlToCG, string expectedTagName, out DPoint3d xyz)
            {
            // On a matching tag, reads the element text, consumes the end tag and passes the text
            // to XmlFormatter.TryParse, whose success becomes the return value. The accepted text
            // format is whatever that parser takes. On a tag mismatch the reader stays put and xyz
            // is set to DPoint3d.Zero.
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string result = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (result != null)
                    {
                    return XmlFormatter.TryParse (result, out xyz);
                    }
                }
            xyz = DPoint3d.Zero;
            return false;
            }

        /// <summary>
        /// Reads an XML formatted vector with tag expectedTagName.
        /// If it does not conform, return false.
        /// </summary>
        protected static bool ReadTagDVector3d (XmlToCG xmlToCG, string expectedTagName, out DVector3d xyz)
            {
            // Follows the same sequence as ReadTagDPoint3d, using the vector overload of
            // XmlFormatter.TryParse. A mismatched tag leaves the reader in place and yields
            // DVector3d.Zero.
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string result = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (result != null)
                    {
                    return XmlFormatter.TryParse (result, out xyz);
                    }
                }
            xyz = DVector3d.Zero;
            return false;
            }


        /// <summary>
        /// Reads the element text as degrees through StringToAngle, so
        /// &lt;startAngle&gt;45&lt;/startAngle&gt; yields 45 degrees. A tag mismatch returns false
        /// with Angle.Zero and no reader movement. A matching tag with non-numeric text throws from
        /// the parse after the element has already been consumed.
        /// </summary>
        protected static bool ReadTagAngle (XmlToCG xmlToCG, string expectedTagName, out Angle result)
            {
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string text = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (text != null)
                    {
                    return StringToAngle (out result, text);
                    }
                }
            result = Angle.Zero;
            return false;
            }

        /// <summary>
        /// Scalar counterpart used for radii, heights, sizes, curvatures and fractions. For
        /// example, &lt;radius&gt;2.5&lt;/radius&gt; yields 2.5 and leaves the reader on the next
        /// sibling or the parent's end tag. On a mismatch result is 0 and the reader does not move,
        /// so the caller can try its next tag.
        /// </summary>
        protected static bool ReadTagdouble (XmlToCG xmlToCG, string expectedTagName, out double result)
            {
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string text = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (text != null)
                    {
                    return StringToDouble (out result, text);
                    }
                }
            result = 0;
            return false;
            }

        /// <summary>
        /// Integer counterpart. &lt;order&gt;4&lt;/order&gt; yields 4. A mismatched tag returns
        /// false with result 0 and leaves the element for the caller's other tests or for
        /// SkipUnexpectedTag.
        /// </summary>
        protected static bool ReadTagint (XmlToCG xmlToCG, string expectedTagName, out int result)
            {
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string text = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (text != null)
                    {
                    return StringToInt (out result, text);
                    }
                }
            result = 0;
            return false;
            }

        /// <summary>
        /// Presets result to Parity so it is defined on every path. Only the exact, case-sensitive
        /// texts "Parity" and "InteriorToLeft" succeed. Other text, such as "parity", still
        /// consumes the element but returns false with Parity, even though the tag name itself is
        /// matched without regard to case.
        /// </summary>
        protected static bool ReadTagLoopType (XmlToCG xmlToCG, string expectedTagName, out LoopType result)
            {
            result = LoopType.Parity;
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string text = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (text != null)
                    { 
                    if (text == "Parity")
                        {
                        result = LoopType.Parity;
                        return true;
                        }
                    if (text == "InteriorToLeft")
                        {
                        result = LoopType.InteriorToLeft;
                        return true;
                        }
                    }
                }
            return false;
            }
            
        /// <summary>
        /// Delegates to StringToBool. &lt;bSolidFlag&gt;true&lt;/bSolidFlag&gt; gives true.
        /// &lt;bSolidFlag&gt;True&lt;/bSolidFlag&gt; consumes the element and returns false with
        /// result false. A mismatched tag returns false without moving the reader.
        /// </summary>
        protected static bool ReadTagbool (XmlToCG xmlToCG, string expectedTagName, out bool result)
            {
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string text = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (text != null)
                    {
                    return StringToBool (out result, text);
                    }
                }
            result = false;
            return false;
            }

        /// <summary>
        /// Reads a placement element whose children origin, vectorZ and vectorX may appear in any
        /// order or be absent. Absent children keep their default-constructed values. After the
        /// loop the end tag is consumed and a PlacementZX is built. True is returned whenever the
        /// outer tag matched, whichever children parsed.
        /// </summary>
        protected static bool ReadTagIPlacement (XmlToCG xmlToCG, string expectedTagName, out IPlacement result)
            {
            DPoint3d origin = new DPoint3d ();
            DVector3d vectorZ = new DVector3d ();
            DVector3d vectorX = new DVector3d ();
            if (TagMatch (xmlToCG, expectedTagName))
                {
                // Steps past the placement start tag onto its first child, or onto its end tag
                // when it has no children.
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {

                    // A successful child read has already consumed that child, so continue
                    // re-tests IsStartElement on the next sibling. A closing tag ends the loop.
                    if (TagMatch (xmlToCG, "origin") && ReadTagDPoint3d (xmlToCG, "origin", out origin))
                        continue;
                    if (TagMatch (xmlToCG, "vectorZ") && ReadTagDVector3d (xmlToCG, "vectorZ", out vectorZ))
                        continue;
                    if (TagMatch (xmlToCG, "vectorX"))
                        ReadTagDVector3d (xmlToCG, "vectorX", out vectorX);
                    else if (xmlToCG.IsStartElement ())
                        xmlToCG.SkipUnexpectedTag ();
                    }
                // Consumes the placement end tag. PlacementZX receives origin, then the Z vector,
                // then the X vector, which is not the document order of the children.
                xmlToCG.ReadEndElement ();
                result = new PlacementZX (origin, vectorZ, vectorX);
                return true;
                }
            result = null;
            return false;
            }

        /// <summary>
        /// Reads a transform as element text parsed by XmlFormatter.TryParse. When the tag does not
        /// match, result is DTransform3d.Identity rather than an all-zero transform, false is
        /// returned and the reader does not move.
        /// </summary>
        protected static bool ReadTagDTransform3d (XmlToCG xmlToCG, string expectedTagName, out DTransform3d result)
            {
            if (TagMatch (xmlToCG, expectedTagName))
                {
                string text = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (text != null)
                    {
                    return XmlFormatter.TryParse (text, out result);
                    }
                }
            result = DTransform3d.Identity;
            return false;
            }



        #endregion


        #region helpers that simply read from the current stream position.

        // return false if unable to parse
        internal static bool Readdouble (XmlToCG xmlToCG, out double result)
            {
            // Unlike the ReadTag helpers, this and the following Read helpers accept any start
            // element, whatever its name. List items are read this way by position alone. The
            // method returns false when the reader is not on a start element, but list loops test
            // IsStartElement first and stop before that case arises.
            result = 0;
            bool bReturn = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                // ReadString takes the item's text, and ReadEndElement consumes the item's end
                // tag. The reader is left on the next item or on the list's end tag.
                string resultString = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (resultString != null)
                    {
                    return StringToDouble (out result, resultString);
                    }
                }
            return bReturn;
            } // Readdouble

        /// <summary>
        /// Same name-agnostic pattern for integer list items such as mesh indices. An item whose
        /// text is 7 yields 7. Text with a fraction or out of int range throws from int.Parse
        /// rather than returning false.
        /// </summary>
        internal static bool Readint (XmlToCG xmlToCG, out int result)
            {
            result = 0;
            bool bReturn = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                string resultString = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (resultString != null)
                    {
                    return StringToInt (out result, resultString);
                    }
                }
            return bReturn;
            } // Readint

        /// <summary>
        /// Boolean list item. Text other than the exact lowercase "true" or "false" returns false
        /// after the item has been consumed.
        /// </summary>
        internal static bool Readbool (XmlToCG xmlToCG, out bool result)
            { 
            result = false;
            bool bReturn = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                string resultString = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (resultString != null)
                    {
                    return StringToBool (out result, resultString);
                    }
                }
            return bReturn;
            } // Readbool

        /// <summary>
        /// Point list item used for line strings, polygons, interpolating curves, B-spline control
        /// points and mesh coordinates. The outcome of XmlFormatter.TryParse is returned directly.
        /// </summary>
        internal static bool ReadDPoint3d (XmlToCG xmlToCG, out DPoint3d result)
            { 
            result = new DPoint3d ();
            bool bReturn = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                string resultString = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (resultString != null)
                    {
                    return XmlFormatter.TryParse (resultString, out result);
                    }
                }
            return bReturn;
            } // ReadDPoint3d

        /// <summary>
        /// Vector list item used for mesh normals and mesh colours. Both are parsed as
        /// three-component vectors by XmlFormatter.TryParse.
        /// </summary>
        internal static bool ReadDVector3d (XmlToCG xmlToCG, out DVector3d result)
            { 
            result = new DVector3d ();
            bool bReturn = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                string resultString = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (resultString != null)
                    {
                    return XmlFormatter.TryParse (resultString, out result);
                    }
                }
            return bReturn;
            } // ReadDVector3d

        /// <summary>
        /// Two-dimensional list item used for mesh parameter lists. The outcome of
        /// XmlFormatter.TryParse is returned directly.
        /// </summary>
        internal static bool ReadDPoint2d (XmlToCG xmlToCG, out DPoint2d result)
            { 
            result = new DPoint2d ();
            bool bReturn = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                string resultString = xmlToCG.mReader.ReadString ();
                xmlToCG.ReadEndElement ();
                if (resultString != null)
                    {
                    return XmlFormatter.TryParse (resultString, out result);
                    }
                }
            return bReturn;
            } // ReadDPoint2d

        /// <summary>
        /// XmlReader.Skip moves past the current element and all of its descendants, landing on the
        /// next node after it. That node may be whitespace, but the caller's next IsStartElement
        /// call moves to content. The method reports true after every skip.
        /// </summary>
        internal bool SkipUnexpectedTag ()
            {
            mReader.Skip ();
            return true;
            }
        #endregion



        #endregion

        #region Constructors
        /// <summary>
        /// Create an XmlToCG with a particular AbstractFactory
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="factory"></param>
        public XmlToCG (XmlReader reader, AbstractFactory factory)
            {
            // A null factory is replaced by Factory.DefaultFactory, so mFactory is non-null after
            // every constructor. The reader is only stored, not advanced, so parsing starts
            // wherever the caller left it.
            mFactory = factory;
            mReader = reader;
            if (null == factory)
                {
                mFactory = Factory.DefaultFactory;
                }
            }

        /// <summary>
        /// Create an XmlToCG with a particular AbstractFactory
        /// </summary>
        /// <param name="factory"></param>
        public XmlToCG (AbstractFactory factory)
            {
            // Leaves mReader null, so this instance can parse only through Deserialize, which
            // installs a reader for the duration of the call. mPrimaryDeserializer stays null, so
            // nested children are read by ReadIGeometry.
            mFactory = factory;
            if (null == factory)
                {
                mFactory = Factory.DefaultFactory;
                }
            }

        /// <summary>
        /// Create an XmlToCG with a particular primary deserializer
        /// </summary>
        public XmlToCG (AbstractFactory factory, D_Deserializer deserializer, IExtendedParameters xparams)
            {
            // The only constructor that installs a primary deserializer and turns the namespace
            // requirement on. mReader stays null until Deserialize supplies one. xparams is the
            // object later passed to the primary deserializer with each nested child.
            mPrimaryDeserializer = deserializer;
            mNamespaceRequired = true;
            mFactory = factory;
            if (null == factory)
                {
                mFactory = Factory.DefaultFactory;
                }
            mExtendedParameters = xparams;
            }
        #endregion

        #region Deserializers

        /// <summary>
        /// Decides, without consuming anything, whether the current start tag is geometry this
        /// class reads. A tag in CGToXml.DefaultNameSpace is accepted whatever its name. Otherwise
        /// the tag name must be in the IGeometry table, tested only when a registered XmlToCG has
        /// mNamespaceRequired false, or when the tag has no namespace and no primary deserializer
        /// applies.
        /// </summary>
        public static bool CanDeserialize (Type type, XmlReader xmlReader, IExtendedParameters xparams, D_Deserializer primaryDeserializer)
            {
            if (xmlReader.IsStartElement ())
                {
                XmlToCG xmlToCG;
                // Once the reader is on a start element, xparams is cast and queried without a
                // check, so it must then be a non-null IReadAndRemoveNamedValues<object>. An
                // instance stored under the name "XmlToCG" overrides the primaryDeserializer
                // argument with its own.
                if (((IReadAndRemoveNamedValues<object>)xparams).TryGetValueAs<XmlToCG> ("XmlToCG", out xmlToCG))
                    {
                    primaryDeserializer = xmlToCG.mPrimaryDeserializer;
                    }

                if (xmlReader.NamespaceURI == Common.CGToXml.DefaultNameSpace)
                    {
                    return true;
                    }

                // Example: <LineSegment> with an empty NamespaceURI and no primary deserializer
                // passes the second test, and "LineSegment" is in the table, so the result is
                // true. The same tag is rejected when a registered instance both requires a
                // namespace and has a primary deserializer. A foreign namespace also returns
                // false.
                if ((null != xmlToCG && !xmlToCG.mNamespaceRequired) ||
                    (xmlReader.NamespaceURI.Length == 0 && null == primaryDeserializer))
                    {
                    return sParseTable_IGeometry.ContainsKey (xmlReader.Name);
                    }
                }

            return false;
            }

        /// <summary>
        /// Reads one nested child at the current start element and returns true only when it
        /// produced a non-null object of ResultType. untypedResult holds whatever was produced
        /// before the type test, so callers can tell an empty read (null) from an object of another
        /// type. A child of another type leaves result null.
        /// </summary>
        internal bool RecurseToContent<ResultType> (out ResultType result, out object untypedResult)
            {
            result = default (ResultType);
            untypedResult = null;
            bool saveRequire = this.mNamespaceRequired;  // namespace should only be required at the top level deserialization.
            // While the child is read the flag stays false. That is the state CanDeserialize tests
            // on an instance found in the parameters, so children are then accepted by tag name
            // without an xmlns declaration.
            this.mNamespaceRequired = false;
            if (null != this.mPrimaryDeserializer)
                {
                // The delegate receives the shared reader and the extended parameters and returns
                // a plain object. The surrounding list loops re-test IsStartElement next, so they
                // rely on it having consumed the child element.
                untypedResult = this.mPrimaryDeserializer (this.mReader, this.mExtendedParameters);
                if (untypedResult is ResultType)
                    {
                    result = (ResultType)untypedResult;
                    }
                }
            else
                {
                IGeometry igeom = null;
                // Without a primary deserializer the child is dispatched by tag name through the
                // IGeometry table. igeom stays null when the tag is unknown, a child read fails,
                // or ValidateConstruction rejects it.
                XmlToCG.ReadIGeometry (this, out igeom);
                untypedResult = igeom;
                if (igeom is ResultType)
                    {
                    result = (ResultType)igeom;
                    }
                }

            // Restores the value set by the constructor or by NamespaceRequired, so the top-level
            // rule applies again once the child is done.
            this.mNamespaceRequired = saveRequire;
            return null != result;
            }

        /// <summary>
        /// Deserializes XML to an IGeometry.
        /// </summary>
        public IGeometry Deserialize (Type type, XmlReader reader, IExtendedParameters parameters)
            {
            // Temporarily swaps in the caller's reader, because every static Read method parses
            // from mReader. The previous reader is put back afterwards, whether the read
            // succeeded, returned false or threw.
            IGeometry igeom = null;
            XmlReader saveReader = this.mReader;
            this.mReader = reader;
            try
                {
                // ReadIGeometry needs a start element. A reader still on the XML declaration or
                // leading whitespace gets there through IsStartElement, which calls MoveToContent.
                ReadIGeometry (this, out igeom);
                }
            catch (Exception)
                {
                // Any exception is swallowed and reported as a null result. This includes
                // number-format errors from the String To helpers and XmlException from a
                // misplaced end tag.
                igeom = null;
                }
            this.mReader = saveReader;
            return igeom;
            }

        /// <summary>
        /// Deserializes XML to an IGeometry.
        /// </summary>
        public IGeometry Deserialize (XmlReader reader)
            {
            // Passes null for type and parameters. The result is null when the element is not a
            // known geometry tag, fails to parse, or fails ValidateConstruction.
            return Deserialize (null, reader, null);
            }


        //! reads <PointChain><listOfPoint>...</listOfPoint></PointChain>
        internal static bool ReadIPointChain (XmlToCG xmlToCG, out IGeometry  result)
            {
            // Follows the steps shared by the construction-based readers. It checks the tag,
            // creates an empty construction from the factory, steps into the children and reads
            // each recognised child in any order. Unknown children are skipped with their
            // subtrees. It then consumes the end tag and returns ValidateConstruction. result is
            // set before validation, but ReadIGeometry drops it when false comes back.
            result = null;
            if (TagMatch (xmlToCG, "PointChain"))
                {
                // The construction accumulates points as they are read and is itself the geometry
                // handed back.
                IPointChainConstruction pointChain = xmlToCG.mFactory.NewPointChain ();
                // Steps from <PointChain> onto its first child element or its end tag.
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfPoint"))
                        {
                        // A self-closing <listOfPoint/> has no end tag, so one Read steps past it
                        // and the loop moves on to the next child. That list contributes no
                        // points.
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        // Steps into the list. A false return here means the input ended inside
                        // the list.
                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            ISinglePoint member;
                            object untypedResult;
                            // Each point is a complete nested geometry element read through
                            // RecurseToContent. The read stops only when the child produced
                            // nothing at all. A child that produced an object of another type
                            // passes this test with member left null.
                            if (!xmlToCG.RecurseToContent<ISinglePoint> (out member, out untypedResult) && null == untypedResult)
                                return false;
                            pointChain.AddPoint (member);
                            } // end while (member exist)
                        // Consumes </listOfPoint>. Several list elements are allowed, and all
                        // their points go into the same chain in document order.
                        xmlToCG.ReadEndElement ();
                        } // end if (listOfPoint)
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                // Consumes </PointChain> and leaves the reader on the next sibling, so an
                // enclosing list loop can continue with it.
                xmlToCG.ReadEndElement ();
                result = pointChain;
                bool valid = false;
                // Validation is left to the construction object, and its verdict becomes this
                // method's return value.
                valid = pointChain.ValidateConstruction ();
                return valid;
                } // end if (Tag == PointChain)
            return false;
            } // end ReadIPointChain

        /// <summary>
        /// Reads an optional SharedGroupName and an optional Transform, in any order, into a
        /// shared-group-instance construction. A recognised child that fails to read makes the
        /// method return false at once rather than being skipped. Repeated children call their
        /// setter again, once per occurrence.
        /// </summary>
        internal static bool ReadISharedGroupInstance (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "SharedGroupInstance"))
               {
               ISharedGroupInstanceConstruction sharedGroupInstance = xmlToCG.mFactory.NewSharedGroupInstance ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "SharedGroupName"))
                       {
                       string sharedGroupName = null;
                       // TagMatch tests "SharedGroupName" and ReadTagString tests
                       // "sharedGroupName". Both match the same element because the comparison
                       // ignores case. A self-closing name element sets the name to an empty
                       // string.
                       if (!ReadTagString (xmlToCG, "sharedGroupName", out sharedGroupName))
                            return false;
                       sharedGroupInstance.SetSharedGroupName (sharedGroupName);
                       }
                   else if (TagMatch (xmlToCG, "Transform"))
                       {
                       DTransform3d transform = new DTransform3d ();
                       // Transform text that XmlFormatter cannot parse makes the whole instance
                       // read fail, with the reader just past the transform element.
                       if (!ReadTagDTransform3d (xmlToCG, "transform", out transform))
                            return false;
                       sharedGroupInstance.SetTransform (transform);
                       }   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               // Consumes </SharedGroupInstance>. The reader is then past the element whatever
               // validation decides.
               xmlToCG.ReadEndElement ();
               result = sharedGroupInstance;
               bool valid = false;
               valid = sharedGroupInstance.ValidateConstruction ();
               return valid;
               } // end if (Tag == SharedGroupInstance)
            return false;
            } // end ReadISharedGroupInstance

        /// <summary>
        /// Combines a Transform child with a Geometry wrapper whose single child is any geometry
        /// element, read recursively as IGeometry. Either part may be missing. The construction's
        /// ValidateConstruction decides whether the combination is acceptable.
        /// </summary>
        internal static bool ReadITransformedGeometry (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "TransformedGeometry"))
               {
               ITransformedGeometryConstruction transformedGeometry = xmlToCG.mFactory.NewTransformedGeometry ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "Transform"))
                       {
                       DTransform3d transform = new DTransform3d ();
                       if (!ReadTagDTransform3d (xmlToCG, "transform", out transform))
                            return false;
                       transformedGeometry.SetTransform (transform);
                       }
                   else if (TagMatch (xmlToCG, "Geometry"))
                       {
                       // For a self-closing <Geometry/>, nothing is set and SetGeometry is not
                       // called. For <Geometry></Geometry>, IsEndElement is true, the recursion is
                       // skipped and SetGeometry receives null.
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           // Steps from <Geometry> onto its child or its end tag.
                           if (!xmlToCG.Read ())
                                return false;
                           IGeometry geometry = null;
                           object untypedResult;
                           // The wrapper may hold at most one child. ReadEndElement next requires
                           // </Geometry>, and any second child makes it throw XmlException.
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<IGeometry> (out geometry, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           transformedGeometry.SetGeometry (geometry);
                           }
                       } 
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = transformedGeometry;
               bool valid = false;
               valid = transformedGeometry.ValidateConstruction ();
               return valid;
               } // end if (Tag == TransformedGeometry)
            return false;
            } // end ReadITransformedGeometry

        /// <summary>
        /// Plain-value reader. It collects an xyz child into a local and calls the factory
        /// directly, with no construction object or validation. It returns true whenever the tag
        /// matched and the loop finished. A missing xyz leaves the default-constructed point.
        /// </summary>
        internal static bool ReadICoordinate (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "Coordinate"))
               {
               DPoint3d xyzPoint = new DPoint3d ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   // A matching xyz child whose text parses is consumed and the loop continues.
                   // Repeated xyz children overwrite one another, so the last one wins.
                   if (TagMatch (xmlToCG, "xyz") && ReadTagDPoint3d (xmlToCG, "xyz", out xyzPoint))
                        continue;
                   // Any other child is skipped together with its subtree.
                   if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               // The reader is already past </Coordinate> when the factory builds the coordinate
               // from the collected point.
               result = xmlToCG.mFactory.NewCoordinate (xyzPoint);
               return true;
               } // end if (Tag = Coordinate)
            return false;
            } // end ReadICoordinate

        /// <summary>
        /// Collects placement, text, font, two character sizes and justification from children in
        /// any order. Missing children leave a null placement, null strings, zero sizes and
        /// justification 0, all passed as they are to NewSingleLineText. Like the other plain-value
        /// readers, it returns true without validation.
        /// </summary>
        internal static bool ReadISingleLineText (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "SingleLineText"))
                {
                IPlacement placement = null;
                string textString = null;
                string fontName = null;
                double characterXSize = 0.0;
                double characterYSize = 0.0;
                int justification = 0;
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    // The placement child is a nested structure read by ReadTagIPlacement. That
                    // method consumes the child whole and reports true whenever its tag matched.
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                    // ReadTagString gives an empty string for a self-closing <textString/>.
                    // textString stays null only when the child is absent, so the factory can
                    // receive either value.
                    if (TagMatch (xmlToCG, "textString") && ReadTagString (xmlToCG, "textString", out textString))
                        continue;
                    if (TagMatch (xmlToCG, "fontName") && ReadTagString (xmlToCG, "fontName", out fontName))
                        continue;
                    if (TagMatch (xmlToCG, "characterXSize") && ReadTagdouble (xmlToCG, "characterXSize", out characterXSize))
                        continue;
                    if (TagMatch (xmlToCG, "characterYSize") && ReadTagdouble (xmlToCG, "characterYSize", out characterYSize))
                        continue;
                    // Justification is read as a bare integer. Its meaning is left to the factory.
                    if (TagMatch (xmlToCG, "justification") && ReadTagint (xmlToCG, "justification", out justification))
                        continue;
                    if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    }
                xmlToCG.ReadEndElement ();
                result = xmlToCG.mFactory.NewSingleLineText (placement, textString, fontName, characterXSize, characterYSize,  justification);
                return true;
            }
            return false;
            } // end SingleLineText

        /// <summary>
        /// Reads an anchor point from xyz and a direction from vector into locals and calls
        /// NewVector. Both keep default-constructed values when absent, and the method returns true
        /// whenever the tag matched.
        /// </summary>
        internal static bool ReadIVector (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "Vector"))
                {
                DPoint3d xyzPoint = new DPoint3d ();
                DVector3d vector = new DVector3d ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "xyz") && ReadTagDPoint3d (xmlToCG, "xyz", out xyzPoint))
                        continue;
                    if (TagMatch (xmlToCG, "vector") && ReadTagDVector3d (xmlToCG, "vector", out vector))
                        continue;
                    if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    }
                xmlToCG.ReadEndElement ();
                result = xmlToCG.mFactory.NewVector (xyzPoint, vector);
                return true;
                }
            return false;
            } // end ReadIVector

        /// <summary>
        /// Builds a curve-reference construction from an optional Reversed flag and an optional
        /// ParentCurve wrapper holding one curve element. A Reversed child whose text is not
        /// exactly "true" or "false" fails the whole read.
        /// </summary>
        internal static bool ReadICurveReference (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "CurveReference"))
               {
               ICurveReferenceConstruction curveReference = xmlToCG.mFactory.NewCurveReference ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "Reversed"))
                       {
                       bool reversed = false;
                       if (!ReadTagbool (xmlToCG, "reversed", out reversed))
                            return false;
                       curveReference.SetReversed (reversed);
                       }
                   else if (TagMatch (xmlToCG, "ParentCurve"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           if (!xmlToCG.Read ())
                                return false;
                           ICurve parentCurve = null;
                           object untypedResult;
                           // The wrapper's child is requested as ICurve. An element that produced
                           // another geometry type still passes, with parentCurve null, and
                           // SetParentCurve then receives null.
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ICurve> (out parentCurve, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           curveReference.SetParentCurve (parentCurve);
                           }
                       } 
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = curveReference;
               bool valid = false;
               valid = curveReference.ValidateConstruction ();
               return valid;
               } // end if (Tag == CurveReference)
            return false;
            } // ReadICurveReference

        //! reads <CurveChain><listOfCurve>...</listOfCurve></CurveChain>
        internal static bool ReadICurveChain (XmlToCG xmlToCG, out IGeometry  result)
            {
            // Reads any number of listOfCurve children and appends each nested element, in
            // document order, through AddCurve. Members are requested as IPrimitiveCurve. The
            // chain's own ValidateConstruction decides the result.
            result = null;
            if (TagMatch (xmlToCG, "CurveChain"))
                {
                ICurveChainConstruction curveChain= xmlToCG.mFactory.NewCurveChain ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfCurve"))
                        {
                        // For a self-closing list, one Read steps past it without adding any
                        // curves.
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            IPrimitiveCurve member;
                            object untypedResult;
                            // Example: a listOfCurve holding a LineSegment element followed by a
                            // CircularArc element appends two members in that order. Each is read
                            // recursively and consumes its own end tag, so the loop ends on
                            // </listOfCurve>.
                            if (!xmlToCG.RecurseToContent<IPrimitiveCurve> (out member, out untypedResult) && null == untypedResult)
                                return false;
                            curveChain.AddCurve (member);
                            }
                        xmlToCG.ReadEndElement ();
                        }
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = curveChain;
                bool valid = curveChain.ValidateConstruction ();
                return valid;
                } 
            return false;
            } // end ReadICurveChain

        /// <summary>
        /// Fills a B-spline construction from scalar Order and Closed children and three lists.
        /// Control points are read as DPoint3d items, and weights and knots as double items.
        /// Children may come in any order, and each list item is read whatever its element name.
        /// The construction's ValidateConstruction gives the final result.
        /// </summary>
        internal static bool ReadIBsplineCurve (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "BsplineCurve"))
               {
               IBsplineCurveConstruction spline = xmlToCG.mFactory.NewBsplineCurve ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "Order"))
                       {
                       int order = 0;
                       // "Order" and the "order" passed to ReadTagint match the same element
                       // because case is ignored. Non-integer text throws from int.Parse rather
                       // than returning false.
                       if (!ReadTagint (xmlToCG, "order", out order))
                            return false;
                       spline.SetOrder (order);
                       }
                   else if (TagMatch (xmlToCG, "Closed")) 
                       {
                       bool closed = false;
                       if (!ReadTagbool (xmlToCG, "closed", out closed))
                            return false;
                       spline.SetClosed (closed);
                       }
                   else if (TagMatch (xmlToCG, "listOfControlPoint"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       // Each control-point item must hold text XmlFormatter can parse as a point.
                       // The first item that fails ends the whole read with false.
                       while (xmlToCG.IsStartElement ())
                           {
                           DPoint3d controlPoint;
                           if (!XmlToCG.ReadDPoint3d (xmlToCG, out controlPoint))
                                return false;
                           spline.AddControlPoint (controlPoint);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfWeight"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           double weight;
                           // Weights are appended in document order. An item whose text is not a
                           // number throws FormatException rather than returning false, because
                           // StringToDouble throws.
                           if (!Readdouble (xmlToCG, out weight))
                                return false;
                           spline.AddWeight (weight);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfKnot"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           double knot;
                           // Readdouble consumes each knot's end tag, so the loop ends on
                           // </listOfKnot>, which the following ReadEndElement consumes.
                           if (!Readdouble (xmlToCG, out knot))
                                return false;
                           spline.AddKnot (knot);
                           }
                       xmlToCG.ReadEndElement ();
                       }                   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               // Consumes </BsplineCurve> before validation, so the reader is past the element
               // whichever result ValidateConstruction gives.
               xmlToCG.ReadEndElement ();
               result = spline;
               bool valid = false;
               valid = spline.ValidateConstruction ();
               return valid;
               } // end if (Tag == BsplineCurve)
            return false;
            } // end ReadIBsplineCurve

        /// <summary>
        /// Plain-value reader that gathers placement, radius, startAngle and sweepAngle into locals
        /// and passes them to NewCircularArc. Angles are written in degrees, so
        /// &lt;sweepAngle&gt;180&lt;/sweepAngle&gt; gives 180 degrees. Absent children leave a null
        /// placement, radius 0 and default-constructed angles, and true is returned without
        /// validation.
        /// </summary>
        internal static bool ReadICircularArc (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "CircularArc"))
                {
                IPlacement placement = null;
                double radius = 0.0;
                Angle startAngle = new Angle ();
                Angle sweepAngle = new Angle ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radius") && ReadTagdouble (xmlToCG, "radius", out radius))
                        continue;
                    if (TagMatch (xmlToCG, "startAngle") && ReadTagAngle (xmlToCG, "startAngle", out startAngle))
                        continue;
                    if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle (xmlToCG, "sweepAngle", out sweepAngle))
                        continue;
                    if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    }
                xmlToCG.ReadEndElement ();
                result = xmlToCG.mFactory.NewCircularArc (placement, radius, startAngle, sweepAngle);
                return true;
            }
            return false;
        } // end ReadICircularArc



        /// <summary>
        /// Fills a spiral construction from a type string, start and end points, start and end
        /// bearings, start and end curvatures, and an optional Geometry wrapper. Each recognised
        /// scalar child that fails to parse ends the read with false. Unknown children are skipped,
        /// and the construction validates the result.
        /// </summary>
        internal static bool ReadISpiral (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "Spiral"))
                {
                ISpiralConstruction spiral = xmlToCG.mFactory.NewSpiral ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                     {
                     if (TagMatch (xmlToCG, "SpiralType"))
                        {
                        string spiralType = null;
                        // The spiral type is stored as raw text. No list of accepted names is
                        // checked here.
                        if (!ReadTagString (xmlToCG, "spiralType", out spiralType))
                            return false;
                        spiral.SetSpiralType (spiralType);
                        }
                    else if (TagMatch (xmlToCG, "StartPoint"))
                         {
                         DPoint3d startPoint = new DPoint3d();
                         if (!ReadTagDPoint3d(xmlToCG, "startPoint", out startPoint))
                               return false;
                         spiral.SetStartPoint(startPoint);
                         }
                    else if (TagMatch(xmlToCG, "StartBearing"))
                         {
                         // Bearings are degrees parsed through ReadTagAngle. For example, 30 gives
                         // Angle.FromDegrees(30).
                         Angle startBearing = new Angle ();
                         if (!ReadTagAngle(xmlToCG, "startBearing", out startBearing))
                               return false;
                         spiral.SetStartBearing (startBearing);
                         }
                    else if (TagMatch(xmlToCG, "StartCurvature"))
                         {
                         double startCurvature = 0.0;
                         if (!ReadTagdouble(xmlToCG, "startCurvature", out startCurvature))
                               return false;
                         spiral.SetStartCurvature (startCurvature);
                         }
                     else if (TagMatch(xmlToCG, "EndPoint"))
                         {
                         DPoint3d endPoint = new DPoint3d();
                         if (!ReadTagDPoint3d(xmlToCG, "endPoint", out endPoint))
                               return false;
                         spiral.SetEndPoint(endPoint);
                         }
                     else if (TagMatch(xmlToCG, "EndBearing"))
                         {
                         Angle endBearing = new Angle ();
                         if (!ReadTagAngle(xmlToCG, "endBearing", out endBearing))
                               return false;
                         spiral.SetEndBearing (endBearing);
                         }
                     else if (TagMatch(xmlToCG, "EndCurvature"))
                         {
                         double endCurvature = 0.0;
                         if (!ReadTagdouble(xmlToCG, "endCurvature", out endCurvature))
                               return false;
                         spiral.SetEndCurvature (endCurvature);
                         }
                     else if (TagMatch (xmlToCG, "Geometry"))
                         {
                         if (xmlToCG.IsEmptyElement)
                             {
                             xmlToCG.Read ();
                             }
                         else
                        {
                        if (!xmlToCG.Read ())
                             return false;
                        IGeometry member = null;
                        object untypedResult;
                        // An empty wrapper skips the recursion and passes null to SetGeometry. A
                        // non-empty wrapper must contain exactly one geometry element followed
                        // directly by </Geometry>.
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<IGeometry> (out member, out untypedResult) && null == untypedResult)
                             return false;
                         xmlToCG.ReadEndElement ();
                         spiral.SetGeometry (member);
                         }
                     }
                    else if (!xmlToCG.SkipUnexpectedTag ())
                         {
                         return false;
                         }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
                result = spiral;
                bool valid = spiral.ValidateConstruction ();
                return valid;
                } // end if (Tag == Spiral)
            return false;
            } // end ReadISpiral
        /// <summary>
        /// Works like ReadISpiral but takes a placement, start and end radii, and active start and
        /// end fractions in place of points and curvatures. Any recognised child that fails to
        /// parse returns false at once. The Geometry wrapper follows the same empty and non-empty
        /// rules as the spiral reader.
        /// </summary>
        internal static bool ReadITransitionSpiral (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "TransitionSpiral"))
                {
                ITransitionSpiralConstruction spiral = xmlToCG.mFactory.NewTransitionSpiral ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                     {
                     if (TagMatch (xmlToCG, "SpiralType"))
                        {
                        string spiralType = null;
                        if (!ReadTagString (xmlToCG, "spiralType", out spiralType))
                            return false;
                        spiral.SetSpiralType (spiralType);
                        }
                     else if (TagMatch (xmlToCG, "Placement"))
                         {
                         IPlacement point = null;
                         // TagMatch accepts "Placement" and ReadTagIPlacement matches "placement"
                         // because case is ignored. The placement read reports true whenever its
                         // tag matched, whatever its children held.
                         if (!ReadTagIPlacement(xmlToCG, "placement", out point))
                            return false;
                         spiral.SetPlacement (point);
                         }
                    else if (TagMatch(xmlToCG, "StartBearing"))
                         {
                         Angle startBearing = new Angle ();
                         if (!ReadTagAngle(xmlToCG, "startBearing", out startBearing))
                               return false;
                         spiral.SetStartBearing (startBearing);
                         }
                    else if (TagMatch(xmlToCG, "StartRadius"))
                         {
                         double startRadius = 0.0;
                         if (!ReadTagdouble(xmlToCG, "startRadius", out startRadius))
                               return false;
                         spiral.SetStartRadius (startRadius);
                         }
                     else if (TagMatch(xmlToCG, "EndBearing"))
                         {
                         Angle endBearing = new Angle ();
                         if (!ReadTagAngle(xmlToCG, "endBearing", out endBearing))
                               return false;
                         spiral.SetEndBearing (endBearing);
                         }
                     else if (TagMatch(xmlToCG, "EndRadius"))
                         {
                         double endRadius = 0.0;
                         if (!ReadTagdouble(xmlToCG, "endRadius", out endRadius))
                               return false;
                         spiral.SetEndRadius (endRadius);
                         }
                     else if (TagMatch(xmlToCG, "ActiveStartFraction"))
                         {
                         double startFraction = 0.0;
                         // Fractions are stored as plain doubles. No range check is applied to
                         // them here.
                         if (!ReadTagdouble(xmlToCG, "activeStartFraction", out startFraction))
                               return false;
                         spiral.SetActiveStartFraction (startFraction);
                         }
                     else if (TagMatch(xmlToCG, "ActiveEndFraction"))
                         {
                         double endFraction = 0.0;
                         if (!ReadTagdouble(xmlToCG, "activeEndFraction", out endFraction))
                               return false;
                         spiral.SetActiveEndFraction (endFraction);
                         }
                     else if (TagMatch (xmlToCG, "Geometry"))
                         {
                         if (xmlToCG.IsEmptyElement)
                             {
                             xmlToCG.Read ();
                             }
                         else
                        {
                        if (!xmlToCG.Read ())
                             return false;
                        IGeometry member = null;
                        object untypedResult;
                        if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<IGeometry> (out member, out untypedResult) && null == untypedResult)
                             return false;
                         xmlToCG.ReadEndElement ();
                         spiral.SetGeometry (member);
                        }
                     }
                    else if (!xmlToCG.SkipUnexpectedTag ())
                         {
                         return false;
                         }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
                result = spiral;
                bool valid = spiral.ValidateConstruction ();
                return valid;
                } // end if (Tag == TransitionSpiral)
            return false;
            } // end ReadITransitionSpiral

        /// <summary>
        /// Has the same shape as ReadICurveReference, but the ParentCurve child is requested as
        /// IPrimitiveCurve. A parent read as some other geometry type leaves parentCurve null,
        /// which is what SetParentCurve then receives.
        /// </summary>
        internal static bool ReadIPrimitiveCurveReference (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "PrimitiveCurveReference"))
               {
               IPrimitiveCurveReferenceConstruction primitiveCurveReference = xmlToCG.mFactory.NewPrimitiveCurveReference ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "Reversed"))
                       {
                       bool reversed = false;
                       if (!ReadTagbool (xmlToCG, "reversed", out reversed))
                            return false;
                       primitiveCurveReference.SetReversed (reversed);
                       }
                   else if (TagMatch (xmlToCG, "ParentCurve"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           if (!xmlToCG.Read ())
                                return false;
                           IPrimitiveCurve parentCurve = null;
                           object untypedResult;
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<IPrimitiveCurve> (out parentCurve, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           primitiveCurveReference.SetParentCurve (parentCurve);
                           }
                       } 
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = primitiveCurveReference;
               bool valid = false;
               valid = primitiveCurveReference.ValidateConstruction ();
               return valid;
               } // end if (Tag == PrimitiveCurveReference)
            return false;
            } // ReadIPrimitiveCurveReference


        /// <summary>
        /// Plain-value reader that adds a second radius to the circular-arc fields. radiusA and
        /// radiusB go to NewEllipticArc in that order, followed by the two angles in degrees.
        /// Missing children default to 0 or to a null placement, and true is returned without
        /// validation.
        /// </summary>
        internal static bool ReadIEllipticArc (XmlToCG xmlToCG, out IGeometry  result)
            {

            result = null;
            if (TagMatch (xmlToCG, "EllipticArc"))
                {
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                Angle startAngle = new Angle ();
                Angle sweepAngle = new Angle ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble (xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble (xmlToCG, "radiusB", out radiusB))
                        continue;
                    if (TagMatch (xmlToCG, "startAngle") && ReadTagAngle (xmlToCG, "startAngle", out startAngle))
                        continue;
                    if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle (xmlToCG, "sweepAngle", out sweepAngle))
                        continue;
                    if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    }
                xmlToCG.ReadEndElement ();
                result = xmlToCG.mFactory.NewEllipticArc (placement, radiusA, radiusB, startAngle, sweepAngle);
                return true;
                }
            return false;
            } // end ReadIEllipticArc
        /// <summary>
        /// Reads startPoint and endPoint into locals and calls NewLineSegment. An absent point
        /// keeps its default-constructed value. The method returns true whenever the tag matched,
        /// so a degenerate segment is not rejected here.
        /// </summary>
        internal static bool ReadILineSegment (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "LineSegment"))
               {
               DPoint3d startPoint = new DPoint3d ();
               DPoint3d endPoint = new DPoint3d ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "startPoint") && ReadTagDPoint3d (xmlToCG, "startPoint", out startPoint))
                        continue;
                   if (TagMatch (xmlToCG, "endPoint") && ReadTagDPoint3d (xmlToCG, "endPoint", out endPoint))
                        continue;
                   if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewLineSegment (startPoint, endPoint);
               return true;
               } // end if (Tag = LineSegment)
            return false;
            } // end ReadILineSegment

        /// <summary>
        /// Appends every point item of each listOfPoint child to a line-string construction in
        /// document order. Unlike PointChain, the items are bare coordinate text read by
        /// ReadDPoint3d, not nested geometry elements.
        /// </summary>
        internal static bool ReadILineString (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "LineString"))
               {
               ILineStringConstruction lineString = xmlToCG.mFactory.NewLineString ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "listOfPoint"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           DPoint3d member;
                           // A point item whose text XmlFormatter rejects ends the read with
                           // false. The reader is then just past that item.
                           if (!XmlToCG.ReadDPoint3d (xmlToCG, out member))
                                return false;
                           lineString.AddPoint (member);
                           } // end while (member exist)
                       xmlToCG.ReadEndElement ();
                       } // end if (listOfPoint)
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = lineString;
               bool valid = false;
               valid = lineString.ValidateConstruction ();
               return valid;
               } // end if (Tag == LineString
            return false;
            } // end ReadILineString

        /// <summary>
        /// Fills an interpolating-curve construction from two integer codes, optional start and end
        /// vectors, a point list and a knot list. The integer codes are passed through without
        /// interpretation, and the construction validates the combination.
        /// </summary>
        internal static bool ReadIInterpolatingCurve(XmlToCG xmlToCG, out IGeometry result)
            { 
            result = null;
           if (TagMatch (xmlToCG, "InterpolatingCurve"))
               {
               IInterpolatingCurveConstruction interpolatingCurve = xmlToCG.mFactory.NewInterpolatingCurve ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "EndConditionCode"))
                       {
                       int endConditionCode = 0;
                       // Example: <EndConditionCode>2</EndConditionCode> calls
                       // SetEndConditionCode(2). The text "2.0" would throw FormatException from
                       // int.Parse.
                       if (!ReadTagint (xmlToCG, "endConditionCode", out endConditionCode))
                            return false;
                       interpolatingCurve.SetEndConditionCode (endConditionCode);
                       }
                   else if (TagMatch (xmlToCG, "KnotCode"))
                       {
                       int knotCode = 0;
                       if (!ReadTagint (xmlToCG, "knotCode", out knotCode))
                            return false;
                       interpolatingCurve.SetKnotCode (knotCode);
                       }
                   else if (TagMatch (xmlToCG, "StartVector"))
                       {
                       DVector3d startVector = new DVector3d ();
                       if (!ReadTagDVector3d (xmlToCG, "startVector", out startVector))
                            return false;
                       interpolatingCurve.SetStartVector (startVector);
                       }
                   else if (TagMatch (xmlToCG, "EndVector"))
                       {
                       DVector3d endVector = new DVector3d ();
                       if (!ReadTagDVector3d (xmlToCG, "endVector", out endVector))
                            return false;
                       interpolatingCurve.SetEndVector (endVector);
                       }
                   else if (TagMatch (xmlToCG, "listOfPoint"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           DPoint3d point;
                           if (!XmlToCG.ReadDPoint3d (xmlToCG, out point))
                                return false;
                           interpolatingCurve.AddPoint (point);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfKnot"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           double knot;
                           if (!Readdouble (xmlToCG, out knot))
                                return false;
                           interpolatingCurve.AddKnot (knot);
                           }
                       xmlToCG.ReadEndElement ();
                       }                   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = interpolatingCurve;
               bool valid = false;
               valid = interpolatingCurve.ValidateConstruction ();
               return valid;
               } // end if (Tag == InterpolatingCurve)
            return false;
            }

        /// <summary>
        /// Collects nested elements from listOfPatch children as ISurfacePatch members of one
        /// construction. Each member is read recursively and added in document order, and several
        /// lists add to the same construction.
        /// </summary>
        internal static bool ReadIAdjacentSurfacePatches (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "AdjacentSurfacePatches"))
               {
               IAdjacentSurfacePatchesConstruction surfaceSection = xmlToCG.mFactory.NewAdjacentSurfacePatches ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "listOfPatch"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           ISurfacePatch member;
                           object untypedResult;
                           if (!xmlToCG.RecurseToContent<ISurfacePatch> (out member, out untypedResult) && null == untypedResult)
                                return false;
                           surfaceSection.AddPatch (member);
                           }
                        xmlToCG.ReadEndElement ();
                       }
                    else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = surfaceSection;
               bool valid = false;
               valid = surfaceSection.ValidateConstruction ();
               return valid;
               } // end if (Tag == AdjacentSurfacePatches)
            return false;
            } // end ReadIAdjacentSurfacePatches



        /// <summary>
        /// Combines a LoopType, one Surface wrapper holding an IParametricSurface, and any number
        /// of curve chains from listOfCurveChain. LoopType text other than "Parity" or
        /// "InteriorToLeft" fails the read.
        /// </summary>
        internal static bool ReadIParametricSurfacePatch (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "ParametricSurfacePatch"))
               {
               IParametricSurfacePatchConstruction patch=  xmlToCG.mFactory.NewParametricSurfacePatch ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "LoopType"))
                       {
                       // This local default matches the value ReadTagLoopType presets.
                       LoopType loopType = LoopType.Parity;
                       if (!ReadTagLoopType (xmlToCG, "loopType", out loopType))
                            return false;
                       patch.SetLoopType (loopType);
                       }
                   else if (TagMatch (xmlToCG, "Surface"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           if (!xmlToCG.Read ())
                                return false;
                           IParametricSurface surface = null;
                           object untypedResult;
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<IParametricSurface> (out surface, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           patch.SetSurface (surface);
                           }
                       }
                   else if (TagMatch (xmlToCG, "listOfCurveChain"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           ICurveChain member;
                           object untypedResult;
                           if (!xmlToCG.RecurseToContent<ICurveChain> (out member, out untypedResult) && null == untypedResult)
                                return false;
                           patch.AddCurveChain (member);
                           }
                        xmlToCG.ReadEndElement ();
                       }            
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = patch;
               bool valid = false;
               valid = patch.ValidateConstruction ();
               return valid;
               } // end if (Tag == ParametricSurfacePatch)
            return false;
            } // end ParametricSurfacePatch

        /// <summary>
        /// Gathers bare point items from listOfPoint children into a polygon construction in
        /// document order. ValidateConstruction decides whether the collected points form an
        /// acceptable polygon.
        /// </summary>
        internal static bool ReadIPolygon(XmlToCG xmlToCG, out IGeometry result)
            { 
               result = null;
               if (TagMatch (xmlToCG, "Polygon"))
                  {
                  IPolygonConstruction polygon = xmlToCG.mFactory.NewPolygon ();
                  xmlToCG.Read ();
                  while (xmlToCG.IsStartElement ())
                      {
                      if (TagMatch (xmlToCG, "listOfPoint"))
                          {
                          if (xmlToCG.IsEmptyElement)
                              {
                              xmlToCG.Read ();
                              continue;
                              }

                          if (!xmlToCG.Read ())
                               return false;
                          while (xmlToCG.IsStartElement ())
                              {
                              DPoint3d point;
                              if (!XmlToCG.ReadDPoint3d (xmlToCG, out point))
                                   return false;
                              polygon.AddPoint (point);
                              }
                          xmlToCG.ReadEndElement ();
                          }
                      else if (!xmlToCG.SkipUnexpectedTag ())
                          {
                          return false;
                          }
                      } // end while (IsStartElement())
                  xmlToCG.ReadEndElement ();
                  result = polygon;
                  bool valid = false;
                  valid = polygon.ValidateConstruction ();
                  return valid;
                  } // end if (Tag == Polygon)
            return false;
            } // end ReadIPolygon

        /// <summary>
        /// Plain-value reader taking a placement and a radius. NewCircularDisk receives a null
        /// placement and radius 0 when those children are missing, and true is returned without
        /// validation.
        /// </summary>
        internal static bool ReadICircularDisk (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "CircularDisk"))
               {
               IPlacement placement = null;
               double radius = 0.0;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                   if (TagMatch (xmlToCG, "radius") && ReadTagdouble (xmlToCG, "radius", out radius))
                        continue;
                   if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                   }
               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewCircularDisk (placement, radius);
               return true;
               } // end if (Tag == CircularDisk)
            return false;
           } // end ReadICircularDisk

        /// <summary>
        /// Plain-value reader with two radii. Repeated radiusA or radiusB children overwrite one
        /// another, so &lt;radiusA&gt;1&lt;/radiusA&gt;&lt;radiusA&gt;3&lt;/radiusA&gt; passes 3 to
        /// NewEllipticDisk.
        /// </summary>
        internal static bool ReadIEllipticDisk (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "EllipticDisk"))
                {
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                    if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble (xmlToCG, "radiusA", out radiusA))
                        continue;
                    if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble (xmlToCG, "radiusB", out radiusB))
                        continue;
                    if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    }
                xmlToCG.ReadEndElement ();
                result = xmlToCG.mFactory.NewEllipticDisk (placement, radiusA, radiusB);
                return true;
                } // end if (Tag == EllipticDisk)
            return false;
            } // end ReadIEllipticDisk
        #endregion
        #region D_RecursiveDeserializer methods for what is declared in IGeometry structure and actually parseable in XML.

        
        /// <summary>
        /// Reads a BaseGeometry wrapper and a RailCurve wrapper into a construction; each holds one
        /// curve element read as ICurve. A self-closing wrapper leaves its setter uncalled. An
        /// empty non-self-closing wrapper passes null to the setter.
        /// </summary>
        internal static bool ReadISurfaceBySweptCurve (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "SurfaceBySweptCurve"))
               {
               ISurfaceBySweptCurveConstruction surface = xmlToCG.mFactory.NewSurfaceBySweptCurve ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "BaseGeometry"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           if (!xmlToCG.Read ())
                                return false;
                           ICurve baseGeometry = null;
                           object untypedResult;
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ICurve> (out baseGeometry, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           surface.SetBaseGeometry (baseGeometry);
                           }
                       } 
                   else if (TagMatch (xmlToCG, "RailCurve"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           if (!xmlToCG.Read ())
                                return false;
                           ICurve railCurve = null;
                           object untypedResult;
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ICurve> (out railCurve, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           surface.SetRailCurve (railCurve);
                           }
                       }   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = surface;
               bool valid = false;
               valid = surface.ValidateConstruction ();
               return valid;
               } // end if (Tag == SurfaceBySweptCurve)
            return false;
            } // end ReadISurfaceBySweptCurve

        /// <summary>
        /// Collects sweepable sections from listOfSection children in document order. Each member
        /// is read recursively as ISweepable.
        /// </summary>
        internal static bool ReadISurfaceByRuledSweep (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "SurfaceByRuledSweep"))
               {
               ISurfaceByRuledSweepConstruction surface = xmlToCG.mFactory.NewSurfaceByRuledSweep ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "listOfSection"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           ISweepable member;
                           object untypedResult;
                           if (!xmlToCG.RecurseToContent<ISweepable> (out member, out untypedResult) && null == untypedResult)
                                return false;
                           surface.AddSection (member);
                           }
                        xmlToCG.ReadEndElement ();
                       }            
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = surface;
               bool valid = false;
               valid = surface.ValidateConstruction ();
               return valid;
               } // end if (Tag == SurfaceByRuledSweep)
            return false;
            } // end ReadISurfaceByRuledSweep

        /// <summary>
        /// Builds a patch from one ExteriorLoop wrapper holding a curve chain and any number of
        /// hole loops from listOfHoleLoop. Holes are added in document order, and validation is
        /// left to the construction.
        /// </summary>
        internal static bool ReadISurfacePatch (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "SurfacePatch"))
               {
               ISurfacePatchConstruction patch = xmlToCG.mFactory.NewSurfacePatch ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "ExteriorLoop"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           }
                       else
                           {
                           if (!xmlToCG.Read ())
                                return false;
                           ICurveChain exteriorLoop = null;
                           object untypedResult;
                           if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ICurveChain> (out exteriorLoop, out untypedResult) && null == untypedResult)
                                return false;
                           xmlToCG.ReadEndElement ();
                           patch.SetExteriorLoop (exteriorLoop);
                           }
                       }  
                   else if (TagMatch (xmlToCG, "listOfHoleLoop"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           ICurveChain holeLoop;
                           object untypedResult;
                           if (!xmlToCG.RecurseToContent<ICurveChain> (out holeLoop, out untypedResult) && null == untypedResult)
                                return false;
                           patch.AddHoleLoop (holeLoop);
                           }
                        xmlToCG.ReadEndElement ();
                       }   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = patch;
               bool valid = false;
               valid = patch.ValidateConstruction ();
               return valid;
               } // end if (Tag == SurfacePatch)
            return false;
            } // end ReadISurfacePatch

        #region "formerly" Surfaces baseclass -- methods that used to group together some Surface types.


        /// <summary>
        /// Fills a surface construction from U and V orders, closure flags and control-point
        /// counts, followed by a control-point list, a weight list and separate U and V knot lists.
        /// The control points arrive as one flat list in document order. This code does not split
        /// that list by the U and V counts.
        /// </summary>
        internal static bool ReadIBsplineSurface (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "BsplineSurface"))
                {
                IBsplineSurfaceConstruction surface = xmlToCG.mFactory.NewBsplineSurface ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "OrderU"))
                        {
                        int orderU = 0;
                        if (!ReadTagint (xmlToCG, "orderU", out orderU))
                            return false;
                        surface.SetOrderU (orderU);
                        }
                    else if (TagMatch (xmlToCG, "ClosedU"))
                        {
                        bool closedU = false;
                        if (!ReadTagbool (xmlToCG, "closedU", out closedU))
                            return false;
                        surface.SetClosedU (closedU);
                        }
                    else if (TagMatch (xmlToCG, "NumUControlPoint"))
                        {
                        int numUControlPoint = 0;
                        if (!ReadTagint (xmlToCG, "numUControlPoint", out numUControlPoint))
                            return false;
                        // Each order, closure and count child calls its setter once per
                        // occurrence, in document order. A non-integer count throws from
                        // int.Parse.
                        surface.SetNumUControlPoint (numUControlPoint);
                        }
                    else if (TagMatch (xmlToCG, "OrderV"))
                        {
                        int orderV = 0;
                        if (!ReadTagint (xmlToCG, "orderV", out orderV))
                            return false;
                        surface.SetOrderV (orderV);
                        }
                    else if (TagMatch (xmlToCG, "ClosedV"))
                        {
                        bool closedV = false;
                        if (!ReadTagbool (xmlToCG, "closedV", out closedV))
                            return false;
                        surface.SetClosedV (closedV);
                        }
                    else if (TagMatch (xmlToCG, "NumVControlPoint"))
                        {
                        int numVControlPoint = 0;
                        if (!ReadTagint (xmlToCG, "numVControlPoint", out numVControlPoint))
                            return false;
                        surface.SetNumVControlPoint (numVControlPoint);
                        }
                    else if (TagMatch (xmlToCG, "listOfControlPoint"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            DPoint3d controlPoint;
                            if (!XmlToCG.ReadDPoint3d (xmlToCG, out controlPoint))
                                return false;
                            surface.AddControlPoint (controlPoint);
                            }
                        xmlToCG.ReadEndElement ();
                        }
                    else if (TagMatch (xmlToCG, "listOfWeight"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            double weight;
                            if (!Readdouble (xmlToCG, out weight))
                                return false;
                            surface.AddWeight (weight);
                            }
                        xmlToCG.ReadEndElement ();
                        }
                    else if (TagMatch (xmlToCG, "listOfKnotU"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            double knot;
                            if (!Readdouble (xmlToCG, out knot))
                                return false;
                            // U knots and V knots go to separate setters. The two lists may appear
                            // in either order.
                            surface.AddKnotU (knot);
                            }
                        xmlToCG.ReadEndElement ();
                        }
                    else if (TagMatch (xmlToCG, "listOfKnotV"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            double knot;
                            if (!Readdouble (xmlToCG, out knot))
                                return false;
                            surface.AddKnotV (knot);
                            }
                        xmlToCG.ReadEndElement ();
                        }
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = surface;
                bool valid = false;
                valid = surface.ValidateConstruction ();
                return valid;
            } // end if (Tag == BsplineSurface)
            return false;
            } // end ReadIBsplineSurface
        #endregion

        #region "formerly" Meshes baseclass -- methods that used to group together some Mesh types.

        /// <summary>
        /// Fills a mesh construction from eight optional lists: coordinates, 2D parameters, normals
        /// and colours, each paired with an integer index list. Items are appended in document
        /// order. Index values are passed on without any range check here.
        /// </summary>
        internal static bool ReadIIndexedMesh (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "IndexedMesh"))
               {
               IIndexedMeshConstruction indexedMesh = xmlToCG.mFactory.NewIndexedMesh ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "listOfCoord"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           DPoint3d coord;
                           if (!XmlToCG.ReadDPoint3d (xmlToCG, out coord))
                                return false;
                           indexedMesh.AddCoord (coord);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfCoordIndex"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           int index;
                           // Index text must be a plain integer. "3" adds index 3, and "3.0"
                           // throws FormatException from int.Parse.
                           if (!Readint (xmlToCG, out index))
                                return false;
                           indexedMesh.AddCoordIndex (index);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfParam"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           DPoint2d param;
                           if (!XmlToCG.ReadDPoint2d (xmlToCG, out param))
                                return false;
                           indexedMesh.AddParam (param);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfParamIndex"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           int index;
                           if (!Readint (xmlToCG, out index))
                                return false;
                           indexedMesh.AddParamIndex (index);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfNormal"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           DVector3d normal;
                           if (!XmlToCG.ReadDVector3d (xmlToCG, out normal))
                                return false;
                           indexedMesh.AddNormal (normal);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfNormalIndex"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           int index;
                           if (!Readint (xmlToCG, out index))
                                return false;
                           indexedMesh.AddNormalIndex (index);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfColor"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           DVector3d colorRGB;
                           // Colours are stored as three-component vectors read by the same parser
                           // as normals.
                           if (!XmlToCG.ReadDVector3d (xmlToCG, out colorRGB))
                                return false;
                           indexedMesh.AddColor (colorRGB);
                           }
                       xmlToCG.ReadEndElement ();
                       }
                   else if (TagMatch (xmlToCG, "listOfColorIndex"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           int index;
                           if (!Readint (xmlToCG, out index))
                                return false;
                           indexedMesh.AddColorIndex (index);
                           }
                       xmlToCG.ReadEndElement ();
                       }                   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = indexedMesh;
               bool valid = false;
               valid = indexedMesh.ValidateConstruction ();
               return valid;
            } // end if (Tag == IndexedMesh)
            return false;
        } // end IndexedMesh

        #endregion

        #region "formerly" DgnCurveVectors baseclass -- methods that used to group together all DgnCurveVector types.



        /// <summary>
        /// Reads an integer BoundaryType and any number of members from listOfMember children, each
        /// requested as IDgnCurveVectorMember. The boundary code is passed to SetBoundaryType
        /// without interpretation.
        /// </summary>
        internal static bool ReadIDgnCurveVector (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "DgnCurveVector"))
                {
                IDgnCurveVectorConstruction curveVector = xmlToCG.mFactory.NewDgnCurveVector ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "BoundaryType"))
                        {
                        int boundaryType = 0;
                        if (!ReadTagint (xmlToCG, "boundaryType", out boundaryType))
                            return false;
                        curveVector.SetBoundaryType (boundaryType);
                        }
                    else if (TagMatch (xmlToCG, "listOfMember"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            IDgnCurveVectorMember member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<IDgnCurveVectorMember> (out member, out untypedResult) && null == untypedResult)
                                return false;
                            curveVector.AddMember (member);
                            }
                        xmlToCG.ReadEndElement ();
                        }
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = curveVector;
                bool valid = false;
                valid = curveVector.ValidateConstruction ();
                return valid;
            } // end if (Tag == DgnCurveVector)
            return false;
            } // end ReadIDgnCurveVector

        #endregion


        /// <summary>
        /// Plain-value reader that passes a placement, two corners and the bSolidFlag boolean to
        /// NewBlock. Missing values default to a null placement, default-constructed corners and
        /// false. True is returned without validation.
        /// </summary>
        internal static bool ReadIBlock (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "Block"))
               {
               IPlacement placement = null;
               DPoint3d cornerA = new DPoint3d ();
               DPoint3d cornerB = new DPoint3d ();
               bool bSolid = false;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                   if (TagMatch (xmlToCG, "cornerA") && ReadTagDPoint3d (xmlToCG, "cornerA", out cornerA))
                        continue;
                   if (TagMatch (xmlToCG, "cornerB") && ReadTagDPoint3d (xmlToCG, "cornerB", out cornerB))
                        continue;
                   if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool (xmlToCG, "bSolidFlag", out bSolid))
                        continue;
                   if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                   }
               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewBlock (placement, cornerA, cornerB, bSolid);
               return true;
            } // end if (Tag == Block)
            return false;
            } // end ReadIBlock

        /// <summary>
        /// Plain-value reader with a placement, a height, two radii and a solid flag. They reach
        /// NewCircularCone in the order placement, height, radiusA, radiusB, bSolid. Values not
        /// supplied keep 0, null or false.
        /// </summary>
        internal static bool ReadICircularCone (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "CircularCone"))
               {
               IPlacement placement = null;

               double height = 0.0;
               double radiusA = 0.0;
               double radiusB = 0.0;
               bool bSolid = false;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                        continue;
                   if (TagMatch (xmlToCG, "height") && ReadTagdouble (xmlToCG, "height", out height))
                        continue;
                   if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble (xmlToCG, "radiusA", out radiusA))
                        continue;
                   if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble (xmlToCG, "radiusB", out radiusB))
                        continue;
                   if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool (xmlToCG, "bSolidFlag", out bSolid))
                        continue;
                   if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                   }
               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewCircularCone (placement, height, radiusA, radiusB, bSolid);
               return true;
            } // end if (Tag == CircularCone)
            return false;
           } // end ReadICircularCone


        /// <summary>
        /// Plain-value reader with a placement, a height, one radius and a solid flag, passed to
        /// NewCircularCylinder. It returns true whenever the tag matched.
        /// </summary>
        internal static bool ReadICircularCylinder (XmlToCG xmlToCG,out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "CircularCylinder"))
               {
               IPlacement placement = null;
               double height = 0.0;
               double radius = 0.0;
               bool bSolid = false;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   // The nested negated tests form the same chain as the if/continue form used
                   // elsewhere. Each inner test runs only when the tag above did not match or its
                   // read failed. SkipUnexpectedTag is reached only when none of the four reads
                   // succeeded.
                   if (!TagMatch (xmlToCG, "placement") || !ReadTagIPlacement (xmlToCG, "placement", out placement))
                        {
                        if (!TagMatch (xmlToCG, "height") || !ReadTagdouble (xmlToCG, "height", out height))
                            {
                            if (!TagMatch (xmlToCG, "radius") || !ReadTagdouble (xmlToCG, "radius", out radius))
                                {
                                if (!TagMatch (xmlToCG, "bSolidFlag") || !ReadTagbool (xmlToCG, "bSolidFlag", out bSolid))
                                    {
                                    if (!xmlToCG.SkipUnexpectedTag ())
                                        {
                                        return false;
                                        } 
                                    }
                                }
                            }
                        } 
                    }
                xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewCircularCylinder (placement, height, radius, bSolid);
               return true;
            } // end if (Tag == CircularCylinder)
            return false;
            } // end ReadICircularCylinder



        /// <summary>
        /// Reads a BaseGeometry wrapper holding a surface, requested as ISurface, and a RailCurve
        /// wrapper holding a curve into a solid construction. Empty wrappers follow the same rules
        /// as in the other wrapper readers.
        /// </summary>
        internal static bool ReadISolidBySweptSurface (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "SolidBySweptSurface"))
                {
                ISolidBySweptSurfaceConstruction solid = xmlToCG.mFactory.NewSolidBySweptSurface ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "BaseGeometry"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            }
                        else
                            {
                            if (!xmlToCG.Read ())
                                 return false;
                            ISurface baseGeometry = null;
                            object untypedResult;
                            if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ISurface> (out baseGeometry, out untypedResult) && null == untypedResult)
                                 return false;
                            xmlToCG.ReadEndElement ();
                            solid.SetBaseGeometry (baseGeometry);
                            }
                        }  
                    else if (TagMatch (xmlToCG, "RailCurve"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            }
                        else
                            {
                            if (!xmlToCG.Read ())
                                 return false;
                            ICurve railCurve = null;
                            object untypedResult;
                            if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ICurve> (out railCurve, out untypedResult) && null == untypedResult)
                                 return false;
                            xmlToCG.ReadEndElement ();
                            solid.SetRailCurve (railCurve);
                            }
                        } 
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = solid;
                bool valid = false;
                valid = solid.ValidateConstruction ();
                return valid;
                } 
            return false;
            } // end ReadISolidBySweptSurface


        /// <summary>
        /// Solid counterpart of ReadISurfaceByRuledSweep. Sections from listOfSection are read as
        /// ISweepable and added in document order.
        /// </summary>
        internal static bool ReadISolidByRuledSweep (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "SolidByRuledSweep"))
                {
                ISolidByRuledSweepConstruction solid = xmlToCG.mFactory.NewSolidByRuledSweep ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfSection"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                             return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            ISweepable member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<ISweepable> (out member, out untypedResult) && null == untypedResult)
                                 return false;
                            solid.AddSection (member);
                            }
                        xmlToCG.ReadEndElement ();
                        }            
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = solid;
                bool valid = false;
                valid = solid.ValidateConstruction ();
                return valid;
                } // end if (Tag == SolidByRuledSweep)
            return false;
            } // end SolidByRuledSweep

        /// <summary>
        /// Plain-value reader that passes a placement, a point centerB, two radii and the solid
        /// flag to NewSkewedCone. centerB is the only point child recognised, so a centerA child
        /// would be skipped.
        /// </summary>
        internal static bool ReadISkewedCone (XmlToCG xmlToCG, out IGeometry  result)
           {
               result = null;
               if (TagMatch (xmlToCG, "SkewedCone"))
                  {
                  IPlacement placement = null;
                  DPoint3d centerB = new DPoint3d ();
                  double radiusA = 0.0;
                  double radiusB = 0.0;
                  bool bSolid = false;
                  xmlToCG.Read ();
                  while (xmlToCG.IsStartElement ())
                      {
                      if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                           continue;
                      if (TagMatch (xmlToCG, "centerB") && ReadTagDPoint3d (xmlToCG, "centerB", out centerB))
                           continue;
                      if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble (xmlToCG, "radiusA", out radiusA))
                           continue;
                      if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble (xmlToCG, "radiusB", out radiusB))
                           continue;
                      if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool (xmlToCG, "bSolidFlag", out bSolid))
                           continue;
                      if (!xmlToCG.SkipUnexpectedTag ())
                           {
                           return false;
                           }
                      }
                  xmlToCG.ReadEndElement ();
                  result = xmlToCG.mFactory.NewSkewedCone (placement, centerB, radiusA, radiusB, bSolid);
                  return true;
               } // end if (Tag == SkewedCone)
               return false;
           } // end ReadISkewedCone


        /// <summary>
        /// Plain-value reader taking a placement and a radius. When the radius child is missing,
        /// radius 0 reaches NewSphere unchanged.
        /// </summary>
        internal static bool ReadISphere (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "Sphere"))
               {
               IPlacement placement = null;
               double radius = 0.0;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   // Uses the same negated-chain form as the cylinder reader, with two fields.
                   if (!TagMatch (xmlToCG, "placement") || !ReadTagIPlacement (xmlToCG, "placement", out placement))
                        {
                        if (!TagMatch (xmlToCG, "radius") || !ReadTagdouble (xmlToCG, "radius", out radius))
                            {
                            if (!xmlToCG.SkipUnexpectedTag ())
                                {
                                return false;
                                }
                            } 
                        } 
                    }
                xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewSphere (placement, radius);
               return true;
               } // end if (Tag == Sphere)
               return false;
            } // end ReadISphere 


        /// <summary>
        /// The XML child names are radiusA and radiusB, which fill the majorRadius and minorRadius
        /// locals. startAngle and sweepAngle are in degrees, and the factory receives the start
        /// angle before the sweep angle.
        /// </summary>
        internal static bool ReadITorusPipe (XmlToCG xmlToCG, out IGeometry  result)
            {
                result = null;
               if (TagMatch (xmlToCG, "TorusPipe"))
                  {
                  IPlacement placement = null;
                  double majorRadius = 0.0;
                  double minorRadius = 0.0;
                  Angle sweepAngle = new Angle ();
                  Angle startAngle = new Angle ();
                  bool bSolid = false;
                  xmlToCG.Read ();
                  while (xmlToCG.IsStartElement ())
                      {
                      if (TagMatch (xmlToCG, "placement") && ReadTagIPlacement (xmlToCG, "placement", out placement))
                           continue;
                      // The radiusA child supplies the major radius.
                      if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble (xmlToCG, "radiusA", out majorRadius))
                           continue;
                      if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble (xmlToCG, "radiusB", out minorRadius))
                          continue;
                      if (TagMatch (xmlToCG, "startAngle") && ReadTagAngle (xmlToCG, "startAngle", out startAngle))
                          continue;
                      if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle (xmlToCG, "sweepAngle", out sweepAngle))
                          continue;
                      if (TagMatch (xmlToCG, "bSolidFlag") && ReadTagbool (xmlToCG, "bSolidFlag", out bSolid))
                           continue;
                      if (!xmlToCG.SkipUnexpectedTag ())
                           {
                           return false;
                           }
                      }
                  xmlToCG.ReadEndElement ();
                 result = xmlToCG.mFactory.NewTorusPipe (placement, majorRadius, minorRadius,
                                                                startAngle, sweepAngle,bSolid);
                 return true;
               } // end if (Tag == TorusPipe)
               return false;
           } // end ReadITorusPipe

        /// <summary>
        /// Reads one BoundingSurface wrapper holding a surface read as ISurface. Any other child is
        /// skipped, and the construction decides validity.
        /// </summary>
        internal static bool ReadIShelledSolid (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "ShelledSolid"))
                {
                IShelledSolidConstruction shell = xmlToCG.mFactory.NewShelledSolid ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "BoundingSurface"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            }
                        else
                            {
                            if (!xmlToCG.Read ())
                                 return false;
                            ISurface surface = null;
                            object untypedResult;
                            if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ISurface> (out surface, out untypedResult) && null == untypedResult)
                                 return false;
                            xmlToCG.ReadEndElement ();
                            shell.SetBoundingSurface (surface);
                            }
                        }  
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = shell;
                bool valid = false;
                valid = shell.ValidateConstruction ();
                return valid;
                } // end if (Tag == ShelledSolid)
            return false;
            } // end ReadIShelledSolid
        /// <summary>
        /// Plain-value reader with nine fields: base and top origins, X and Y vectors, base and top
        /// X and Y sizes, and a capped flag. They are passed by position to NewDgnBox. Children may
        /// appear in any order, and missing ones default to zero or false.
        /// </summary>
        internal static bool ReadIDgnBox (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "DgnBox"))
               {
               DPoint3d baseOrigin = new DPoint3d ();
               DPoint3d topOrigin = new DPoint3d ();
               DVector3d vectorX = new DVector3d ();
               DVector3d vectorY = new DVector3d ();
               double baseX = 0.0;
               double baseY = 0.0;
               double topX = 0.0;
               double topY = 0.0;
               bool bCapped = false;

               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                  {
                  if (TagMatch (xmlToCG, "baseOrigin") && ReadTagDPoint3d (xmlToCG, "baseOrigin", out baseOrigin))
                      continue;
                  if (TagMatch (xmlToCG, "topOrigin") && ReadTagDPoint3d (xmlToCG, "topOrigin", out topOrigin))
                      continue;
                  if (TagMatch (xmlToCG, "vectorX") && ReadTagDVector3d (xmlToCG, "vectorX", out vectorX))
                      continue;
                  if (TagMatch (xmlToCG, "vectorY") && ReadTagDVector3d (xmlToCG, "vectorY", out vectorY))
                      continue;

                  if (TagMatch (xmlToCG, "baseX") && ReadTagdouble (xmlToCG, "baseX", out baseX))
                      continue;
                  if (TagMatch (xmlToCG, "baseY") && ReadTagdouble (xmlToCG, "baseY", out baseY))
                      continue;
                  if (TagMatch (xmlToCG, "topX") && ReadTagdouble (xmlToCG, "topX", out topX))
                      continue;
                  if (TagMatch (xmlToCG, "topY") && ReadTagdouble (xmlToCG, "topY", out topY))
                      continue;
                  if (TagMatch (xmlToCG, "capped") && ReadTagbool (xmlToCG, "capped", out bCapped))
                      continue;
                  if (!xmlToCG.SkipUnexpectedTag ())
                      {
                      return false;
                      }
                  }

               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewDgnBox (baseOrigin, topOrigin, vectorX, vectorY, baseX, baseY, topX, topY, bCapped);
               return true;
            } // end if (Tag == DgnBox
            return false;
            } // end ReadIDgnBox


        /// <summary>
        /// Plain-value reader for a sphere given by a center, X and Z vectors, two radii and a
        /// latitude range in degrees. For example, startLatitude -90 with latitudeSweep 180 is
        /// passed on as those two degree values.
        /// </summary>
        internal static bool ReadIDgnSphere (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "DgnSphere"))
               {
               DPoint3d center = new DPoint3d ();
               DVector3d vectorX = new DVector3d ();
               DVector3d vectorZ = new DVector3d ();
               double radiusXY = 0.0;
               double radiusZ = 0.0;
               Angle startLatitude = new Angle ();
               Angle latitudeSweep = new Angle ();
               // bCapped is filled from the "capped" tag and passed as the last argument to
               // NewDgnSphere.
               bool bCapped = false;

               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                  {
                  if (TagMatch (xmlToCG, "center") && ReadTagDPoint3d (xmlToCG, "center", out center))
                      continue;
                  if (TagMatch (xmlToCG, "vectorX") && ReadTagDVector3d (xmlToCG, "vectorX", out vectorX))
                      continue;
                  if (TagMatch (xmlToCG, "vectorZ") && ReadTagDVector3d (xmlToCG, "vectorZ", out vectorZ))
                     continue;

                  if (TagMatch (xmlToCG, "radiusXY") && ReadTagdouble (xmlToCG, "radiusXY", out radiusXY))
                     continue;
                  if (TagMatch (xmlToCG, "radiusZ") && ReadTagdouble (xmlToCG, "radiusZ", out radiusZ))
                     continue;
                  if (TagMatch (xmlToCG, "startLatitude") && ReadTagAngle (xmlToCG, "startLatitude", out startLatitude))
                     continue;
                  if (TagMatch (xmlToCG, "latitudeSweep") && ReadTagAngle (xmlToCG, "latitudeSweep", out latitudeSweep))
                     continue;

                  if (TagMatch (xmlToCG, "capped") && ReadTagbool (xmlToCG, "capped", out bCapped))
                     continue;
                  if (!xmlToCG.SkipUnexpectedTag ())
                      {
                      return false;
                      }
                  }

               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewDgnSphere (center, vectorX, vectorZ, radiusXY, radiusZ, startLatitude, latitudeSweep, bCapped);
               return true;
            } // end if (Tag == DgnSphere
            return false;
            } // end ReadIDgnSphere

        /// <summary>
        /// Plain-value reader with two centres, two direction vectors, two radii and a capped flag.
        /// They go to NewDgnCone in that order.
        /// </summary>
        internal static bool ReadIDgnCone (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "DgnCone"))
               {
               DPoint3d centerA = new DPoint3d ();
               DPoint3d centerB = new DPoint3d ();
               DVector3d vectorX = new DVector3d ();
               DVector3d vectorY = new DVector3d ();
               double radiusA = 0.0;
               double radiusB = 0.0;
               bool bCapped = false;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                  {
                  if (TagMatch (xmlToCG, "centerA") && ReadTagDPoint3d (xmlToCG, "centerA", out centerA))
                      continue;
                  if (TagMatch (xmlToCG, "centerB") && ReadTagDPoint3d (xmlToCG, "centerB", out centerB))
                     continue;
                  if (TagMatch (xmlToCG, "vectorX") && ReadTagDVector3d (xmlToCG, "vectorX", out vectorX))
                     continue;
                  if (TagMatch (xmlToCG, "vectorY") && ReadTagDVector3d (xmlToCG, "vectorY", out vectorY))
                     continue;

                  if (TagMatch (xmlToCG, "radiusA") && ReadTagdouble (xmlToCG, "radiusA", out radiusA))
                     continue;
                  if (TagMatch (xmlToCG, "radiusB") && ReadTagdouble (xmlToCG, "radiusB", out radiusB))
                     continue;
                  if (TagMatch (xmlToCG, "capped") && ReadTagbool (xmlToCG, "capped", out bCapped))
                     continue;

                  if (!xmlToCG.SkipUnexpectedTag ())
                      {
                      return false;
                      }
                  }

               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewDgnCone (centerA, centerB, vectorX, vectorY, radiusA, radiusB, bCapped);
               return true;
           } // end if (Tag == DgnCone
           return false;
        } // end ReadIDgnCone

        /// <summary>
        /// Unlike TorusPipe, this element names its radii majorRadius and minorRadius and has a
        /// sweepAngle child but no startAngle child. A startAngle child would be skipped.
        /// </summary>
        internal static bool ReadIDgnTorusPipe (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "DgnTorusPipe"))
               {
               DPoint3d center = new DPoint3d ();
               DVector3d vectorX = new DVector3d ();
               DVector3d vectorY = new DVector3d ();
               double majorRadius = 0.0;
               double minorRadius = 0.0;
               Angle sweepAngle = new Angle ();
               bool bCapped = false;
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                  {
                  if (TagMatch (xmlToCG, "center") && ReadTagDPoint3d (xmlToCG, "center", out center))
                      continue;
                  if (TagMatch (xmlToCG, "vectorX") && ReadTagDVector3d (xmlToCG, "vectorX", out vectorX))
                     continue;
                  if (TagMatch (xmlToCG, "vectorY") && ReadTagDVector3d (xmlToCG, "vectorY", out vectorY))
                     continue;

                  if (TagMatch (xmlToCG, "majorRadius") && ReadTagdouble (xmlToCG, "majorRadius", out majorRadius))
                     continue;
                  if (TagMatch (xmlToCG, "minorRadius") && ReadTagdouble (xmlToCG, "minorRadius", out minorRadius))
                     continue;
                  if (TagMatch (xmlToCG, "sweepAngle") && ReadTagAngle (xmlToCG, "sweepAngle", out sweepAngle))
                     continue;
                  if (TagMatch (xmlToCG, "capped") && ReadTagbool (xmlToCG, "capped", out bCapped))
                     continue;

                  if (!xmlToCG.SkipUnexpectedTag ())
                      {
                      return false;
                      }
                  }

               xmlToCG.ReadEndElement ();
               result = xmlToCG.mFactory.NewDgnTorusPipe (center, vectorX, vectorY, majorRadius, minorRadius, sweepAngle, bCapped);
               return true;
           } // end if (Tag == DgnTorusPipe
           return false;
        } // end ReadIDgnTorusPipe



        /// <summary>
        /// Fills an extrusion construction from an ExtrusionVector, a Capped flag and a
        /// BaseGeometry wrapper whose child is read as ISweepable. A vector or flag that fails to
        /// parse returns false at once.
        /// </summary>
        internal static bool ReadIDgnExtrusion (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "DgnExtrusion"))
               {
               IDgnExtrusionConstruction extrusionSurface = xmlToCG.mFactory.NewDgnExtrusion ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                  {
                  if (TagMatch (xmlToCG, "ExtrusionVector"))
                      {
                      DVector3d direction = new DVector3d ();
                      if (!ReadTagDVector3d (xmlToCG, "extrusionVector", out direction))
                          return false;
                      extrusionSurface.SetExtrusionVector (direction);
                      }   
                  else if (TagMatch (xmlToCG, "Capped"))
                      {
                      bool capped = false;
                      if (!ReadTagbool (xmlToCG, "capped", out capped))
                          return false;
                      extrusionSurface.SetCapped (capped);
                      }   
                  else if (TagMatch (xmlToCG, "BaseGeometry"))
                      {
                      if (xmlToCG.IsEmptyElement)
                          {
                          xmlToCG.Read ();
                          }
                      else
                          {
                          if (!xmlToCG.Read ())
                              return false;
                          ISweepable baseGeometry = null;
                          object untypedResult;
                          if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ISweepable> (out baseGeometry, out untypedResult) && null == untypedResult)
                              return false;
                          xmlToCG.ReadEndElement ();
                          extrusionSurface.SetBaseGeometry (baseGeometry);
                          }
                      }
                  else if (!xmlToCG.SkipUnexpectedTag ())
                      {
                      return false;
                      }
                  } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = extrusionSurface;
               bool valid = false;
               valid = extrusionSurface.ValidateConstruction ();
               return valid;
            } // end if (Tag == DgnExtrusion)
            return false;
            } // end ReadIDgnExtrusion


        /// <summary>
        /// Fills a rotational-sweep construction from a center point, an axis vector, a sweep angle
        /// in degrees, a capped flag and a BaseGeometry wrapper. Each recognised scalar child must
        /// parse, or the read fails.
        /// </summary>
        internal static bool ReadIDgnRotationalSweep (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "DgnRotationalSweep"))
               {
               IDgnRotationalSweepConstruction surface = xmlToCG.mFactory.NewDgnRotationalSweep ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                  {
                  if (TagMatch (xmlToCG, "Center"))
                      {
                      DPoint3d center = new DPoint3d ();
                      if (!ReadTagDPoint3d (xmlToCG, "center", out center))
                          return false;
                      surface.SetCenter (center);
                  }
                  else if (TagMatch (xmlToCG, "Axis"))
                      {
                      DVector3d axis = new DVector3d ();
                      if (!ReadTagDVector3d (xmlToCG, "axis", out axis))
                          return false;
                      surface.SetAxis (axis);
                      }
                  else if (TagMatch (xmlToCG, "SweepAngle"))
                      {
                      Angle sweepAngle = new Angle ();
                      // Example: <SweepAngle>360</SweepAngle> calls SetSweepAngle with 360
                      // degrees.
                      if (!ReadTagAngle (xmlToCG, "sweepAngle", out sweepAngle))
                          return false;
                      surface.SetSweepAngle (sweepAngle);
                      }
                  else if (TagMatch (xmlToCG, "Capped"))
                      {
                      bool capped = false;
                      if (!ReadTagbool (xmlToCG, "capped", out capped))
                          return false;
                      surface.SetCapped (capped);
                      }
                  else if (TagMatch (xmlToCG, "BaseGeometry"))
                      {
                      if (xmlToCG.IsEmptyElement)
                          {
                          xmlToCG.Read ();
                          }
                      else
                          {
                          if (!xmlToCG.Read ())
                              return false;
                          ISweepable baseGeometry = null;
                          object untypedResult;
                          if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<ISweepable> (out baseGeometry, out untypedResult) && null == untypedResult)
                              return false;
                          xmlToCG.ReadEndElement ();
                          surface.SetBaseGeometry (baseGeometry);
                          }
                      }
                  else if (!xmlToCG.SkipUnexpectedTag ())
                      {
                      return false;
                      }
                  } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = surface;
               bool valid = false;
               valid = surface.ValidateConstruction ();
               return valid;
            } // end if (Tag == DgnRotationalSweep)
            return false;
            } // end DgnRotationalSweep


        /// <summary>
        /// Reads a Capped flag and contours from listOfContour. Each contour is read as ISweepable
        /// and added in document order.
        /// </summary>
        internal static bool ReadIDgnRuledSweep(XmlToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "DgnRuledSweep"))
            {
                IDgnRuledSweepConstruction ruleSurface = xmlToCG.mFactory.NewDgnRuledSweep();
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Capped"))
                    {
                        bool capped = false;
                        if (!ReadTagbool(xmlToCG, "capped", out capped))
                            return false;
                        ruleSurface.SetCapped(capped);
                    }
                    else if (TagMatch(xmlToCG, "listOfContour"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                            continue;
                        }

                        if (!xmlToCG.Read())
                            return false;
                        while (xmlToCG.IsStartElement())
                        {
                            ISweepable member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<ISweepable>(out member, out untypedResult) && null == untypedResult)
                                return false;
                            ruleSurface.AddContour(member);
                        }
                        xmlToCG.ReadEndElement();
                    }
                    else if (!xmlToCG.SkipUnexpectedTag())
                    {
                        return false;
                    }
                } // end while (IsStartElement())
                xmlToCG.ReadEndElement();
                result = ruleSurface;
                bool valid = false;
                valid = ruleSurface.ValidateConstruction();
                return valid;
            } // end if (Tag == DgnRuledSweep)
            return false;
        } // end ReadIDgnRuledSweep



        /// <summary>
        /// Builds a shared group definition from a Name string and one Geometry wrapper holding any
        /// geometry element. The name is read with ReadTagString, so a self-closing name element
        /// gives an empty string.
        /// </summary>
        internal static bool ReadISharedGroupDef (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "SharedGroupDef"))
                {
                ISharedGroupDefConstruction sharedGroupDef = xmlToCG.mFactory.NewSharedGroupDef ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "Name"))
                        {
                        string name = null;
                        if (!XmlToCG.ReadTagString (xmlToCG, "name", out name))
                            return false;
                        sharedGroupDef.SetName (name);
                        }
                    else if (TagMatch (xmlToCG, "Geometry"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            }
                        else
                            {
                            if (!xmlToCG.Read ())
                                 return false;
                            IGeometry geometry = null;
                            object untypedResult;
                            if (!xmlToCG.IsEndElement () && !xmlToCG.RecurseToContent<IGeometry> (out geometry, out untypedResult) && null == untypedResult)
                                 return false;
                            xmlToCG.ReadEndElement ();
                            sharedGroupDef.SetGeometry (geometry);
                            }
                        }  
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = sharedGroupDef;
                bool valid = false;
                valid = sharedGroupDef.ValidateConstruction ();
                return valid;
                } // end if (Tag == SharedGroupDef)
            return false;
            } // end SharedGroupDef

        /// <summary>
        /// Collects geometry elements from listOfMember children, each read recursively as
        /// IGeometry. When the members are read through ReadIGeometry, a member can itself be a
        /// Group element.
        /// </summary>
        internal static bool ReadIGroup (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "Group"))
               {
               IGroupConstruction groupOfElements = xmlToCG.mFactory.NewGroup ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "listOfMember"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           IGeometry member;
                           object untypedResult;
                           if (!xmlToCG.RecurseToContent<IGeometry> (out member, out untypedResult) && null == untypedResult)
                                return false;
                           groupOfElements.AddMember (member);
                           }
                        xmlToCG.ReadEndElement ();
                       }   
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = groupOfElements;
               bool valid = false;
               valid = groupOfElements.ValidateConstruction ();
               return valid;
               } // end if (Tag == Group)
            return false;
            } // end ReadIGroup



        /// <summary>
        /// Collects curve elements from listOfCurve children, requested as ICurve. CurveChain, by
        /// contrast, requests IPrimitiveCurve members.
        /// </summary>
        internal static bool ReadICurveGroup (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "CurveGroup"))
                {
                ICurveGroupConstruction curves = xmlToCG.mFactory.NewCurveGroup ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfCurve"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            ICurve member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<ICurve> (out member, out untypedResult) && null == untypedResult)
                                return false;
                            curves.AddCurve (member);
                            }
                        xmlToCG.ReadEndElement ();
                        } // end if (listOfCurve)
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = curves;
                bool valid = false;
                valid = curves.ValidateConstruction ();
                return valid;
                } // end if (Type == CurveGroup)
            return false;
            } // end ReadICurveGroup


        /// <summary>
        /// Collects point elements from listOfMember children as IPoint members, added in document
        /// order.
        /// </summary>
        internal static bool ReadIPointGroup (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "PointGroup"))
                {
                IPointGroupConstruction points = xmlToCG.mFactory.NewPointGroup ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfMember"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            IPoint member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<IPoint> (out member, out untypedResult) && null == untypedResult)
                                return false;
                              points.AddMember(member);
                            }
                        xmlToCG.ReadEndElement ();
                        } // end if (listOfMember)
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = points;
                bool valid = false;
                valid = points.ValidateConstruction ();
                return valid;
            } // end if (Type == PointGroup)
            return false;
            } // end ReadIPointGroup


        /// <summary>
        /// Collects surface elements from listOfSurface children as ISurface members, added in
        /// document order.
        /// </summary>
        internal static bool ReadISurfaceGroup (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch (xmlToCG, "SurfaceGroup"))
                {
                ISurfaceGroupConstruction surfaces = xmlToCG.mFactory.NewSurfaceGroup ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfSurface"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            ISurface member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<ISurface> (out member, out untypedResult) && null == untypedResult)
                                return false;
                            surfaces.AddSurface (member);
                            }
                        xmlToCG.ReadEndElement ();
                        } // end if (listOfSurface)
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = surfaces;
                bool valid = false;
                valid = surfaces.ValidateConstruction ();
                return valid;
            } // end if (Type == SurfaceGroup)
            return false;
            } // end ReadISurfaceGroup


        /// <summary>
        /// Collects solid elements from listOfSolid children as ISolid members, added in document
        /// order.
        /// </summary>
        internal static bool ReadISolidGroup (XmlToCG xmlToCG, out IGeometry  result)
            {
            result = null;
            if (TagMatch(xmlToCG, "SolidGroup"))
                {
                ISolidGroupConstruction solids = xmlToCG.mFactory.NewSolidGroup ();
                xmlToCG.Read ();
                while (xmlToCG.IsStartElement ())
                    {
                    if (TagMatch (xmlToCG, "listOfSolid"))
                        {
                        if (xmlToCG.IsEmptyElement)
                            {
                            xmlToCG.Read ();
                            continue;
                            }

                        if (!xmlToCG.Read ())
                            return false;
                        while (xmlToCG.IsStartElement ())
                            {
                            ISolid member;
                            object untypedResult;
                            if (!xmlToCG.RecurseToContent<ISolid> (out member, out untypedResult) && null == untypedResult)
                                return false;
                            solids.AddSolid (member);
                            }
                        xmlToCG.ReadEndElement ();
                        } // end if (listOfSolid)
                    else if (!xmlToCG.SkipUnexpectedTag ())
                        {
                        return false;
                        }
                    } // end while (IsStartElement())
                xmlToCG.ReadEndElement ();
                result = solids;
                bool valid = false;
                valid = solids.ValidateConstruction ();
                return valid;
            } // end if (Type == SolidGroup)
            return false;
            } // end ReadISolidGroup

        /// <summary>
        /// Reads a Name and listOfMember geometry into an operation construction. The local named
        /// groupOfElements holds the operation construction.
        /// </summary>
        internal static bool ReadIOperation (XmlToCG xmlToCG, out IGeometry  result)
           {
            result = null;
            if (TagMatch (xmlToCG, "Operation"))
               {
               IOperationConstruction groupOfElements = xmlToCG.mFactory.NewOperation ();
               xmlToCG.Read ();
               while (xmlToCG.IsStartElement ())
                   {
                   if (TagMatch (xmlToCG, "Name"))
                       {
                       string name = null;
                       if (!XmlToCG.ReadTagString (xmlToCG, "name", out name))
                            return false;
                       groupOfElements.SetName (name);
                       }
                   else if (TagMatch (xmlToCG, "listOfMember"))
                       {
                       if (xmlToCG.IsEmptyElement)
                           {
                           xmlToCG.Read ();
                           continue;
                           }

                       if (!xmlToCG.Read ())
                            return false;
                       while (xmlToCG.IsStartElement ())
                           {
                           IGeometry member;
                           object untypedResult;
                           if (!xmlToCG.RecurseToContent<IGeometry> (out member, out untypedResult) && null == untypedResult)
                                return false;
                           groupOfElements.AddMember (member);
                           }
                        xmlToCG.ReadEndElement ();
                       }    
                   else if (!xmlToCG.SkipUnexpectedTag ())
                       {
                       return false;
                       }
                   } // end while (IsStartElement())
               xmlToCG.ReadEndElement ();
               result = groupOfElements;
               bool valid = false;
               valid = groupOfElements.ValidateConstruction ();
               return valid;
               } // end if (Tag == Operation)
            return false;
            } // end ReadIOperation

        #endregion


        #region Method for choosing the appropriate deserialization method based on the XML tag.

        /// <summary>
        /// Deserialize an IPoint using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadIPoint (XmlToCG xmlToCG, out IPoint result)
            {
            // Looks up the current start tag in the IPoint table and runs the matching reader.
            // True is returned only when that reader returned true, and result comes from an
            // as-cast of its output. For example, <Coordinate> runs ReadICoordinate, while an
            // unlisted tag such as <Sphere> returns false without moving the reader.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                 // ContainsKey is tested before the indexer, so an unknown tag yields false
                 // instead of a failed lookup.
                 if (sParseTable_IPoint.ContainsKey (xmlToCG.mReader.Name) &&
                     sParseTable_IPoint[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as IPoint;
                    return true;
                    }
                }
            return b;
            }
        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_IPoint ()
            {
            // Six point-like tags. A key must equal the reader's Name, including any prefix, for
            // the lookup to succeed.
            var parseTable = new ParseDictionary ();
            parseTable["PointChain"] = ReadIPointChain;
            parseTable["SharedGroupInstance"] = ReadISharedGroupInstance;
            parseTable["TransformedGeometry"] = ReadITransformedGeometry;
            parseTable["Coordinate"] = ReadICoordinate;
            parseTable["SingleLineText"] = ReadISingleLineText;
            parseTable["Vector"] = ReadIVector;
            return parseTable;
            }

        /// <summary>
        /// Deserialize an ISinglePoint using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadISinglePoint (XmlToCG xmlToCG, out ISinglePoint result)
        {
            // Same dispatch over the ISinglePoint table, which lacks PointChain. <PointChain>
            // therefore returns false here, although ReadIPoint accepts it.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_ISinglePoint.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_ISinglePoint[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as ISinglePoint;
                    return true;
                    }
                }
            return b;
            }

        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_ISinglePoint ()
        {
            // Contains the IPoint entries except PointChain.
            var parseTable = new ParseDictionary ();

            parseTable["SharedGroupInstance"] = ReadISharedGroupInstance;
            parseTable["TransformedGeometry"] = ReadITransformedGeometry;
            parseTable["Coordinate"] = ReadICoordinate;
            parseTable["SingleLineText"] = ReadISingleLineText;
            parseTable["Vector"] = ReadIVector;
            return parseTable;
        }


        /// <summary>
        /// Deserialize an ICurve using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadICurve (XmlToCG xmlToCG, out ICurve result)
            {
            // Dispatch over the eleven curve tags, CurveReference and CurveChain included.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_ICurve.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_ICurve[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as ICurve;
                    return true;
                    }
                }
            return b;
            }
        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_ICurve ()
            {
            // Each reader stored here also appears under the same key in the IGeometry table.
            var parseTable = new ParseDictionary ();
            parseTable["CurveReference"] = ReadICurveReference;
            parseTable["CurveChain"] = ReadICurveChain;
            parseTable["BsplineCurve"] = ReadIBsplineCurve;
            parseTable["CircularArc"] = ReadICircularArc;
            parseTable["Spiral"] = ReadISpiral;
            parseTable["TransitionSpiral"] = ReadITransitionSpiral;
            parseTable["PrimitiveCurveReference"] = ReadIPrimitiveCurveReference;
            parseTable["EllipticArc"] = ReadIEllipticArc;
            parseTable["LineSegment"] = ReadILineSegment;
            parseTable["LineString"] = ReadILineString;
            parseTable["InterpolatingCurve"] = ReadIInterpolatingCurve;
            return parseTable;
            }
        /// <summary>
        /// Deserialize an IPrimitiveCurve using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadIPrimitiveCurve (XmlToCG xmlToCG, out IPrimitiveCurve result)
            {
            // Dispatch over the nine-entry table, which leaves out CurveReference and CurveChain,
            // so those two tags return false.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_IPrimitiveCurve.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_IPrimitiveCurve[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as IPrimitiveCurve;
                    return true;
                    }
                }
            return b;
            }
        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_IPrimitiveCurve ()
            {
            var parseTable = new ParseDictionary ();
            parseTable["BsplineCurve"] = ReadIBsplineCurve;
            parseTable["CircularArc"] = ReadICircularArc;
            parseTable["Spiral"] = ReadISpiral;
            parseTable["TransitionSpiral"] = ReadITransitionSpiral;
            parseTable["PrimitiveCurveReference"] = ReadIPrimitiveCurveReference;
            parseTable["EllipticArc"] = ReadIEllipticArc;
            parseTable["LineSegment"] = ReadILineSegment;
            parseTable["LineString"] = ReadILineString;
            parseTable["InterpolatingCurve"] = ReadIInterpolatingCurve;
            return parseTable;
            }
        /// <summary>
        /// Deserialize an ISurface using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadISurface (XmlToCG xmlToCG, out ISurface result)
        {
            // Dispatch over the eleven surface tags, which include IndexedMesh and DgnCurveVector.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_ISurface.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_ISurface[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as ISurface;
                    return true;
                    }
                }
            return b;
        }
        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_ISurface ()
            {
            var parseTable = new ParseDictionary ();
            parseTable["AdjacentSurfacePatches"] = ReadIAdjacentSurfacePatches;
            parseTable["ParametricSurfacePatch"] = ReadIParametricSurfacePatch;
            parseTable["Polygon"] = ReadIPolygon;
            parseTable["CircularDisk"] = ReadICircularDisk;
            parseTable["EllipticDisk"] = ReadIEllipticDisk;
            parseTable["SurfaceBySweptCurve"] = ReadISurfaceBySweptCurve;
            parseTable["SurfaceByRuledSweep"] = ReadISurfaceByRuledSweep;
            parseTable["SurfacePatch"] = ReadISurfacePatch;
            parseTable["BsplineSurface"] = ReadIBsplineSurface;
            parseTable["IndexedMesh"] = ReadIIndexedMesh;
            parseTable["DgnCurveVector"] = ReadIDgnCurveVector;

            return parseTable;
            }
        /// <summary>
        /// Deserialize an IParametricSurface using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadIParametricSurface (XmlToCG xmlToCG, out IParametricSurface result)
            {
            // Only BsplineSurface is in this table, so every other tag returns false.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_IParametricSurface.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_IParametricSurface[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as IParametricSurface;
                    return true;
                    }
                }
            return b;
            }
        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_IParametricSurface ()
            {
            var parseTable = new ParseDictionary ();
            parseTable["BsplineSurface"] = ReadIBsplineSurface;
            return parseTable;
            }
        /// <summary>
        /// Deserialize an ISolid using the content the reader is currently set to.
        /// </summary>
        internal static bool ReadISolid (XmlToCG xmlToCG, out ISolid result)
            {
            // Dispatch over the sixteen solid tags.
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_ISolid.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_ISolid[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult as ISolid;
                    return true;
                    }
                }
            return b;
            }
        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_ISolid ()
            {
            // Nine general solids come first, followed by the Dgn-prefixed primitives and sweeps.
            var parseTable = new ParseDictionary ();
            parseTable["Block"] = ReadIBlock;
            parseTable["CircularCone"] = ReadICircularCone;
            parseTable["CircularCylinder"] = ReadICircularCylinder;
            parseTable["SolidBySweptSurface"] = ReadISolidBySweptSurface;
            parseTable["SolidByRuledSweep"] = ReadISolidByRuledSweep;
            parseTable["SkewedCone"] = ReadISkewedCone;
            parseTable["Sphere"] = ReadISphere;
            parseTable["TorusPipe"] = ReadITorusPipe;
            parseTable["ShelledSolid"] = ReadIShelledSolid;

            parseTable["DgnBox"] = ReadIDgnBox;
            parseTable["DgnSphere"] = ReadIDgnSphere;
            parseTable["DgnCone"] = ReadIDgnCone;
            parseTable["DgnTorusPipe"] = ReadIDgnTorusPipe;

            parseTable["DgnExtrusion"] = ReadIDgnExtrusion;
            parseTable["DgnRotationalSweep"] = ReadIDgnRotationalSweep;
            parseTable["DgnRuledSweep"] = ReadIDgnRuledSweep;
            return parseTable;
            }

        /// <summary>
        /// Top-level dispatch used by Deserialize, and by RecurseToContent when no primary
        /// deserializer is set. result is assigned only when the chosen reader returns true. A
        /// failed ValidateConstruction or an early false therefore leaves result null, even though
        /// the reader has moved.
        /// </summary>
        public static bool ReadIGeometry (XmlToCG xmlToCG, out IGeometry result)
            {
            result = null;
            bool b = false;
            if (xmlToCG.mReader.IsStartElement ())
                {
                IGeometry untypedResult;
                if (sParseTable_IGeometry.ContainsKey (xmlToCG.mReader.Name) &&
                    sParseTable_IGeometry[xmlToCG.mReader.Name] (xmlToCG, out untypedResult))
                    {
                    result = untypedResult;
                    return true;
                    }
                }
            return b;
            }

        /// <summary>
        /// Maps a tag string given in an xml file to a deserialization method.
        /// </summary>
        private static ParseDictionary InitParseTable_IGeometry ()
            {
            // Holds the union of the IPoint, ICurve, ISurface and ISolid tables plus seven group
            // and definition tags, 51 keys in all. CanDeserialize also tests tag names against
            // this table.
            var parseTable = new ParseDictionary ();

            parseTable["PointChain"] = ReadIPointChain;
            parseTable["SharedGroupInstance"] = ReadISharedGroupInstance;
            parseTable["TransformedGeometry"] = ReadITransformedGeometry;
            parseTable["Coordinate"] = ReadICoordinate;
            parseTable["SingleLineText"] = ReadISingleLineText;
            parseTable["Vector"] = ReadIVector;

            parseTable["CurveReference"] = ReadICurveReference;
            parseTable["CurveChain"] = ReadICurveChain;
            parseTable["BsplineCurve"] = ReadIBsplineCurve;
            parseTable["CircularArc"] = ReadICircularArc;
            parseTable["Spiral"] = ReadISpiral;
            parseTable["TransitionSpiral"] = ReadITransitionSpiral;
            parseTable["PrimitiveCurveReference"] = ReadIPrimitiveCurveReference;
            parseTable["EllipticArc"] = ReadIEllipticArc;
            parseTable["LineSegment"] = ReadILineSegment;
            parseTable["LineString"] = ReadILineString;
            parseTable["InterpolatingCurve"] = ReadIInterpolatingCurve;

            parseTable["AdjacentSurfacePatches"] = ReadIAdjacentSurfacePatches;
            parseTable["ParametricSurfacePatch"] = ReadIParametricSurfacePatch;
            parseTable["Polygon"] = ReadIPolygon;
            parseTable["CircularDisk"] = ReadICircularDisk;
            parseTable["EllipticDisk"] = ReadIEllipticDisk;
            parseTable["SurfaceBySweptCurve"] = ReadISurfaceBySweptCurve;
            parseTable["SurfaceByRuledSweep"] = ReadISurfaceByRuledSweep;
            parseTable["SurfacePatch"] = ReadISurfacePatch;
            parseTable["BsplineSurface"] = ReadIBsplineSurface;
            parseTable["IndexedMesh"] = ReadIIndexedMesh;
            parseTable["DgnCurveVector"] = ReadIDgnCurveVector;

            parseTable["Block"] = ReadIBlock;
            parseTable["CircularCone"] = ReadICircularCone;
            parseTable["CircularCylinder"] = ReadICircularCylinder;
            parseTable["SolidBySweptSurface"] = ReadISolidBySweptSurface;
            parseTable["SolidByRuledSweep"] = ReadISolidByRuledSweep;
            parseTable["SkewedCone"] = ReadISkewedCone;
            parseTable["Sphere"] = ReadISphere;
            parseTable["TorusPipe"] = ReadITorusPipe;
            parseTable["ShelledSolid"] = ReadIShelledSolid;

            parseTable["DgnBox"] = ReadIDgnBox;
            parseTable["DgnSphere"] = ReadIDgnSphere;
            parseTable["DgnCone"] = ReadIDgnCone;
            parseTable["DgnTorusPipe"] = ReadIDgnTorusPipe;

            parseTable["DgnExtrusion"] = ReadIDgnExtrusion;
            parseTable["DgnRotationalSweep"] = ReadIDgnRotationalSweep;
            parseTable["DgnRuledSweep"] = ReadIDgnRuledSweep;

            parseTable["SharedGroupDef"] = ReadISharedGroupDef;
            parseTable["Group"] = ReadIGroup;
            parseTable["CurveGroup"] = ReadICurveGroup;
            parseTable["PointGroup"] = ReadIPointGroup;
            parseTable["SurfaceGroup"] = ReadISurfaceGroup;
            parseTable["SolidGroup"] = ReadISolidGroup;
            parseTable["Operation"] = ReadIOperation;

            return parseTable;
            }

        #region tabledriven dictionary mapping xml tagname strings to deserialziation methods

        /// <summary>
        /// The static initializers build these tables once, in textual order. The Init methods only
        /// store method groups, so no table depends on another having been built first.
        /// </summary>
        private static ParseDictionary sParseTable_IPoint = InitParseTable_IPoint();
        private static ParseDictionary sParseTable_ISinglePoint = InitParseTable_ISinglePoint();
        private static ParseDictionary sParseTable_ICurve = InitParseTable_ICurve();
        private static ParseDictionary sParseTable_IPrimitiveCurve = InitParseTable_IPrimitiveCurve();
        private static ParseDictionary sParseTable_ISurface = InitParseTable_ISurface();
        private static ParseDictionary sParseTable_IParametricSurface = InitParseTable_IParametricSurface();
        private static ParseDictionary sParseTable_ISolid = InitParseTable_ISolid();
        /// <summary>
        /// This table is read by ReadIGeometry and CanDeserialize.
        /// </summary>
        private static ParseDictionary sParseTable_IGeometry = InitParseTable_IGeometry();
        #endregion 
        #endregion

        } 
    }
