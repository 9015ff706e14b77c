using System;
using System.ComponentModel;
using System.Xml;
using Bentley.GeometryNET.Common;
using Bentley.Serialization;
using Bentley.GeometryNET;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Class for XML text writer.
    /// </summary>
    public class CGToXml : AbstractSerializer
        {

        protected XmlWriter mWriter;
        static string sDefaultNameSpace = "http://www.geometry.example/schemas/Bentley.Geometry.Common.1.0";
        protected string mNameSpace;

        /// <summary>
        /// return the default namespace
        /// </summary>
        public static string DefaultNameSpace
            {
            get { return sDefaultNameSpace; }
            }

        /// <summary>
        /// Construct an XML geometry serializer with the given writer
        /// </summary>
        /// <param name="writer"></param>
        public CGToXml (XmlWriter writer)
            {
            // This constructor leaves the namespace null, so no namespace is ever written, unlike
            // the parameterless constructor.
            mWriter = writer;
            }
        /// <summary>
        /// Construct with XML writer and namespace id string.
        /// </summary>
        /// <param name="writer">The XML writer stream.</param>
        /// <param name="nameSpace">If equal to "__cgdefault", the DefaultNameSpace is used, else nameSpace is used.
        /// If nameSpace is null, no namespace prefix is applied.</param>
        public CGToXml (XmlWriter writer, string nameSpace)
            {
            mWriter = writer;
            // Only the exact token "__cgdefault" selects the default namespace; any other string,
            // including an empty one, is used as given, and null means no namespace on the root.
            if (null != nameSpace && nameSpace == "__cgdefault")
                this.mNameSpace = sDefaultNameSpace;
            else
                this.mNameSpace = nameSpace;
            }
        /// <summary>
        /// Construct an XML geometry serializer with DefaultNameSpace
        /// </summary>
        public CGToXml ()
            {
            // The writer stays null here, so one of the Serialize overloads must supply it before
            // any element is written.
            mNameSpace = sDefaultNameSpace;
            }

        int mDepth;

        /// <summary>
        /// Write a double as element content.
        /// </summary>
        /// <param name="value"></param>
        [Description ("Write as FIRST content data -- no separator.")]
        protected void ContentA (double value)
            {
            // The number goes through the writer's own typed formatting, with no separator before
            // it.
            mWriter.WriteValue (value);
            }

        protected override void SerializeMember (LoopType loopType, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            // Any loop type other than these two writes an empty element.
            if (loopType == LoopType.Parity)
                mWriter.WriteValue ("Parity");
            else if (loopType == LoopType.InteriorToLeft)
                mWriter.WriteValue ("InteriorToLeft");
            EndElement ();
            }

        protected override void SerializeMember (IPlacement placement, IExtendedParameters xparams, string name)
            {
            DTransform3d normalizedPlacement;
            // A null placement is written as the identity frame, so the element always has origin,
            // vectorZ and vectorX children.
            if (null == placement)
                normalizedPlacement = DTransform3d.Identity;
            else
                placement.GetNormalizedFrame (out normalizedPlacement);
            // Children are written in the order origin, vectorZ, vectorX; the Y column is not
            // written and must be recovered from Z and X when read.
            StartElement (name);
            SerializeMember (normalizedPlacement.Translation, xparams, "origin");
            SerializeMember (normalizedPlacement.ColumnZ, xparams, "vectorZ");
            SerializeMember (normalizedPlacement.ColumnX, xparams, "vectorX");
            EndElement ();
            }

        /// <summary>
        /// Write a 2d point to the given XML content.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (DPoint2d value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (XmlFormatter.ContentStringOf (value));
            EndElement ();
            }
        /// <summary>
        /// Write a vector to the given XML content.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (DVector2d value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (XmlFormatter.ContentStringOf (value));
            EndElement ();
            }
        /// <summary>
        /// Write a point to the given XML element.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (DPoint3d value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (XmlFormatter.ContentStringOf (value));
            EndElement ();
            }
        /// <summary>
        /// Call XmlFormatter.ContentStringOf(value).
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (DTransform3d value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (XmlFormatter.ContentStringOf (value));
            EndElement ();
            }
        /// <summary>
        /// Call XmlFormatter.ContentStringOf(value).
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (DVector3d value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (XmlFormatter.ContentStringOf (value));
            EndElement ();
            }

        /// <summary>
        /// Just name, value pairs in element.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (Double value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            ContentA (value);
            EndElement ();
            }
        /// <summary>
        /// Just name, value pairs in element.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (string value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            // A null string produces an empty element, which reads back the same as an empty
            // string.
            if (null != value)
                mWriter.WriteValue (value);
            EndElement ();
            }
        /// <summary>
        /// Just name, value pairs in element, angle in degrees.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (Angle value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            // Angles are stored in degrees, so 90 degrees is written as 90 rather than its radian
            // value.
            ContentA (value.Degrees);
            EndElement ();
            }
        /// <summary>
        /// Just name, value pairs in element.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void SerializeMember (bool value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (value);
            EndElement ();
            }

        /// <summary>
        /// Write int to the given XML content.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="name">The tagname in the XML element.</param>
        protected override void SerializeMember (int value, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            mWriter.WriteValue (value);
            EndElement ();
            }
        /// <summary>
        /// Write a geometry member, wrapped in a role element when roleName is given.
        /// With extended parameters the dynamic XML serializer is used, else the geometry is handled directly.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="xparams"></param>
        /// <param name="roleName"></param>
        protected override void SerializeMember (IGeometry value, IExtendedParameters xparams, string roleName)
            {
            // With a null role name no wrapper element is written and the geometry's elements sit
            // directly in the parent.
            if (null != roleName)
                StartElement (roleName);
            // A null geometry with a role name still yields an empty role element, keeping the
            // start and end calls balanced.
            if (null != value)
                {
                // When extended parameters are present, the dynamic serializer writes straight to
                // the writer and bypasses StartElement, so depth and namespace handling do not
                // apply to its output.
                if (null != xparams)
                    DynamicXmlSerializer.Serialize (mWriter, xparams, value);
                else
                    Handle (value, xparams, roleName);
                }
            if (null != roleName)
                EndElement ();
            }

        /// <summary>
        /// Start a member list.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="xparams"></param>
        protected override void StartEnumeration (string name, IExtendedParameters xparams)
            {
            // List elements are named by prefixing "ListOf", so a name of "Point" gives
            // "ListOfPoint".
            this.StartElement ("ListOf" + name);
            }

        /// <summary>
        /// End a member list.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="xparams"></param>
        protected override void EndEnumeration (string name, IExtendedParameters xparams)
            {
            EndElement ();
            }
        /// <summary>
        /// Start a geometry member.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        /// <returns>false when suppressed</returns>
        protected override bool StartObject (IGeometry g, IExtendedParameters xparams, string name)
            {
            StartElement (name);
            // Always true, so no geometry member is suppressed by this writer.
            return true;
            }

        /// <summary>
        /// End a geometry member.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected override void EndObject (IGeometry g, IExtendedParameters xparams, string name)
            {
            EndElement ();
            }
        /// <summary>
        /// Call WriteStartElement(name, mNameSpace) if mDepth == 0, else name.
        /// </summary>
        /// <param name="name"></param>
        public void StartElement (string name)
            {
            // Only the outermost element carries the namespace; nested elements inherit it through
            // the writer, so they are written with the plain name. Depth counts open elements, so
            // every StartElement must be matched by one EndElement or later root detection goes
            // wrong.
            if (mDepth == 0 && null != mNameSpace)
                mWriter.WriteStartElement (name, mNameSpace);
            else
                mWriter.WriteStartElement (name);
            ++mDepth;
            }
        /// <summary>
        /// Decrement depth and write endElement.
        /// </summary>
        public void EndElement ()
            {
            // Decrement before writing so that depth returns to zero exactly when the outermost
            // element closes, letting the next top-level element receive the namespace again.
            --mDepth;
            mWriter.WriteEndElement ();
            }
        /// <summary>
        /// Sets the writer to the given writer and handles the given g.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="writer"></param>
        public void Serialize (IGeometry g, XmlWriter writer)
            {
            // Replaces any earlier writer, while depth carries over, so a previous run must have
            // closed all its elements.
            mWriter = writer;
            Handle (g, null, null);
            }
        /// <summary>
        /// Calls handler with the geometry and xparams.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="xparams"></param>
        /// <param name="writer"></param>
        public void Serialize (IGeometry g, IExtendedParameters xparams, XmlWriter writer)
            {
            // Same as the overload above, but the extended parameters are passed on to the
            // handler.
            mWriter = writer;
            Handle (g, xparams, null);
            }
        }
    }
