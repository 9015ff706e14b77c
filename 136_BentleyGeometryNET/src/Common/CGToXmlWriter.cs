//  ---------------------------------------------------------------------
//  Produces XML streams resembling the XSD schemas of GeomXmlWriter in MdlApps\Geom
//  ---------------------------------------------------------------------
namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;

    using System;
    using System.Xml;
    using System.ComponentModel;

    /// <summary>
    /// Serializes geometry as nested xml elements.
    /// </summary>
    public class CGToXmlWriter : AbstractCGSerializer
        {
        /// <summary>
        /// Applied only to the outermost element; nested elements are written without an explicit
        /// namespace.
        /// </summary>
        static string sDefaultNameSpace  = "http://www.geometry-schemas.example/schemas/Bentley.Geometry.Common.1.0";
        /// <summary>
        /// Return the xml namespace used for GeometryNet schema
        /// </summary>
        public static string DefaultNameSpace {get {return sDefaultNameSpace;}}
        #region Variables
        /// <summary>
        /// May be null after the parameterless constructor until Write(g, writer) supplies one.
        /// </summary>
        protected XmlWriter mWriter;
        /// <summary>
        /// Null means the root element is written with no namespace.
        /// </summary>
        protected string mNameSpace;
        /// <summary>
        /// Element nesting depth; zero means the next element started is a root and gets the
        /// namespace.
        /// </summary>
        int mDepth;
        #endregion
        #region Constructor

        /// <summary>
        /// Create an instance for xml output to <paramref name="writer"/>
        /// </summary>
         public CGToXmlWriter(XmlWriter writer)
            {
            // This constructor leaves mNameSpace null, so no namespace is written.
            mWriter = writer;
            }

         /// <summary>
         /// Create an instance writing with a specified namespace.
         /// </summary>
         public CGToXmlWriter(XmlWriter writer, string nameSpace)
             {
                 mWriter = writer;
                 // The marker string selects the default namespace; any other value, including
                 // null, is used as given.
                 if (nameSpace != null && nameSpace == "__cgdefault")
                     mNameSpace = sDefaultNameSpace;
                 else
                     mNameSpace = nameSpace;
             }

         /// <summary>
         /// Create an instance for xml output without opening a writer.   (The caller must explicitly set the writer.)
         /// </summary>
         public CGToXmlWriter ()
             {
             // No writer is set here; calling Write(g) before Write(g, writer) fails on the null
             // writer.
             mNameSpace = sDefaultNameSpace;
             }

        /// <summary>
        /// Handle a double as the "NoSeparator" item in a row.  The writer expects always to have written ")" or "(" and "," only,
        /// so this just writes the numeric value.
        /// </summary>
        /// <param name="value"></param>
        [Description("Write as FIRST content data -- no separator.")]
        protected void ContentA (double value)
            {
            // Writes the number with no separator, so it must be the first content of its element.
            mWriter.WriteValue (value);
            }
        #endregion


        /// <summary>
        /// Represent a LoopType as <paramref name="name"/>Parity or <paramref name="name"/>InteriorToLeft element.
        /// </summary>
        protected override void SerializeMember(LoopType loopType, string name)
            {
            this.StartElement(name);
            // Any other loop type writes an empty element.
            if (loopType == LoopType.Parity)
                mWriter.WriteValue("Parity");
            else if (loopType == LoopType.InteriorToLeft)
                mWriter.WriteValue("InteriorToLeft");
            this.EndElement();
            }

        /// <summary>
        /// Represent a Placement as <paramref name="name"/> element containing origin, vectorZ, vectorX subelements.
        /// </summary>
        protected override void SerializeMember(IPlacement placement, string name)
            {
            // Identity serves when placement is null; the frame call's failure flag is ignored, so
            // the frame it returns is written unchecked.
            DTransform3d frame = DTransform3d.Identity;
            if (placement != null)
                placement.GetNormalizedFrame(out frame);
            this.StartElement(name);
                // The normalized frame is written, not the raw stored vectors, so x becomes
                // perpendicular to z in the output.
                SerializeMember(frame.Translation, "origin");
                SerializeMember(frame.ColumnZ, "vectorZ");
                SerializeMember(frame.ColumnX, "vectorX");
            this.EndElement();

            }

        /// <summary>
        /// Represent a DPoint2d as <paramref name="name"/> element containing its coordinates
        /// </summary>
        protected override void SerializeMember(DPoint2d value, string name)
            {
            this.StartElement(name);
                mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
            this.EndElement();
            }

        /// <summary>
        /// Represent a DVector2d as <paramref name="name"/> element containing its coordinates
        /// </summary>
        protected override void SerializeMember(DVector2d value, string name)
            {
            this.StartElement(name);
            mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
            this.EndElement();
            }

        /// <summary>
        /// Represent a DPoint3d as <paramref name="name"/> element containing its coordinates
        /// </summary>
        protected override void SerializeMember(DPoint3d value, string name)
            {
            this.StartElement(name);
            mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
            this.EndElement();
            }

        /// <summary>
        /// Represent a DTransform3d as <paramref name="name"/> element containing its coordinates
        /// </summary>
        protected override void SerializeMember(DTransform3d value, string name)
            {
            this.StartElement(name);
            mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
            this.EndElement();
            }
        /// <summary>
        /// Represent a DVector3d as <paramref name="name"/> element containing its coordinates
        /// </summary>
        protected override void SerializeMember(DVector3d value, string name)
            {
            this.StartElement(name);
            mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
            this.EndElement();
            }

        /// <summary>
        /// Represent a double as <paramref name="name"/> element containing the double content.
        /// </summary>
        protected override void SerializeMember (double value, string name)
            {
            this.StartElement(name);
            ContentA(value);
            EndElement();
            }

        /// <summary>
        /// Represent a string as <paramref name="name"/> element containing the string as element value
        /// </summary>
        protected override void SerializeMember(string value, string name)
            {
            this.StartElement(name);
            // Null writes an empty element rather than omitting it, so readers see the tag either
            // way.
            if (value != null)         
                mWriter.WriteValue(value);
            this.EndElement();
            }
        /// <summary>
        /// Represent an Angle as <paramref name="name"/> element containing the angle's degrees in element value
        /// </summary>
        protected override void SerializeMember(Angle value, string name)
            {
            this.StartElement(name);
            // Angles are written in degrees, so a quarter turn appears as 90.
            ContentA(value.Degrees);
            EndElement();
            }
        /// <summary>
        /// Represent a bool as <paramref name="name"/> element containing "true" or "false"
        /// </summary>
        protected override void SerializeMember(bool value, string name)
            {
            this.StartElement(name);
            mWriter.WriteValue(value);
            this.EndElement();
            }

        /// <summary>
        /// Represent an int as <paramref name="name"/> element containing the integer as element value.
        /// </summary>
        protected override void SerializeMember (int value, string name)
            {
            this.StartElement(name);
            mWriter.WriteValue(value);
            this.EndElement();
            }

        /// <summary>
        /// Represent a geometry type <typeparamref name="IGeometry"/> by dispatching the geometry to XmlWriter as a nested element
        /// if it is a primitive, or dispatching it to nested IGeometry elemennts if it is composite.
        /// The <paramref name="roleName"/> triggers dispatch as an inner element.
        /// </summary>
        protected override void SerializeMember(IGeometry value, string roleName)
            {
            // A null roleName writes the object inline without a wrapper; start and end must be
            // tested the same way to keep the tags balanced.
            if (null != roleName)
                this.StartElement(roleName);
            // A null value with a role name leaves an empty role element.
            if (null != value)
                value.DispatchToDDHandler(this);
            if (null != roleName)
                this.EndElement();
            }
        /// <summary>
        /// Start an element wrapper for the list of objects of <typeparamref name="TypeName"/>
        /// </summary>
        protected override void StartEnumeration(string name)
            {
            // A list of "Foo" becomes a "ListOfFoo" element.
            this.StartElement("ListOf" + name);
            }
        /// <summary>
        /// Close the element wrapper for the list of objects of <typeparamref name="TypeName"/>
        /// </summary>
        protected override void EndEnumeration(string name)
            {
            this.EndElement();
            }

        /// <summary>
        /// Start the serialization of the class name of an <typeparamref name="IGeometry"/> element.
        /// </summary>
        protected override bool StartObject(IGeometry g, string name)
            {
            // Always returns true, so callers always go on to write the body.
            this.StartElement(name);
            return true;
            }
        /// <summary>
        /// Complete the serialization of the class name of an <typeparamref name="IGeometry"/> element.
        /// </summary>
        protected override void EndObject(IGeometry g, string name)
            {
            this.EndElement();
            }
        /// <summary>
        /// Dispatch <paramref name="g"/> to DDHandle (which pretty much just goes to the abstract base class.)
        /// "named" methods are hit at lower levels.
        /// </summary>
        /// <param name="g"></param>
        public override void DDHandle(IGeometry g)/* per interface */
            {
            }
        #region XmlWriter interaction
        /// <summary>
        /// Start a new xml element, and write the <paramref name="name"/> as the element tag.
        /// </summary>
        /// <param name="name"></param>
       public void StartElement (String name)
            {
            // Depth is tested before the increment, so only the outermost element gets the
            // namespace.
            if (mDepth == 0 && null != mNameSpace)
                mWriter.WriteStartElement(name, mNameSpace);
            else
                mWriter.WriteStartElement(name);
            mDepth++;
            }

        /// <summary>
        /// End the most recently started element
        /// </summary>
        public void EndElement()
            {
            // Must pair with StartElement; an extra call drives depth negative and the next start
            // is then not treated as the root.
            mDepth--;
            this.mWriter.WriteEndElement();
            }
        #endregion
        #region DLL
        /// <summary>
        /// Write <paramref name="g"/> to <paramref name="writer"/>
        /// </summary>
        /// <param name="g"></param>
        /// <param name="writer"></param>
        public void Write (IGeometry g, XmlWriter writer)
            {
            // Replaces the writer but keeps mDepth, so this is safe for a new document only after
            // balanced earlier calls.
            this.mWriter = writer;
            g.DispatchToDDHandler (this);
            }

        /// <summary>
        /// Write <paramref name="g"/> to current XmlWriter
        /// </summary>
        /// <param name="g"></param>
        public void Write (IGeometry g)
            {
            g.DispatchToDDHandler (this);
            }
        #endregion
        }
    }
