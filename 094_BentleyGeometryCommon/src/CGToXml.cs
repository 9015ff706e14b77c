using System;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;

using Bentley.Serialization;

namespace Bentley.Geometry.Common
{
/// <summary>
/// Receiver functions for serializing CurveChain with given XML Writer.
/// </summary>
public class CGToXml : AbstractSerializer
    {
    /// <summary>
    /// The default namespace "http://www.geomschemas.example/schemas/Bentley.Geometry.Common.1.0"
    /// </summary>
    public static string DefaultNameSpace { get { return sDefaultNameSpace; } }
    private static string sDefaultNameSpace = "http://www.geomschemas.example/schemas/Bentley.Geometry.Common.1.0";

    /// <summary>
    /// Standard constructor
    /// </summary>
    /// <param name="writer">A System.XML.XMLWriter.  Must be open when the serializer is called.</param>
    public CGToXml(System.Xml.XmlWriter writer)
        {
        mWriter = writer;
        }
    /// <summary>
    /// Standard constructor
    /// </summary>
    /// <param name="writer">A System.XML.XMLWriter.  Must be open when the serializer is called.</param>
    /// <param name="nameSpace">Namespace used for all top element emits.  Use "__cgdefault" for lib default.  null to not set</param>
    public CGToXml(System.Xml.XmlWriter writer, string nameSpace)
        {
        mWriter = writer;

        // Only the exact token "__cgdefault" selects the library namespace; any other non-null
        // string is used as given, and null writes elements with no namespace.
        if (nameSpace != null && "__cgdefault" == nameSpace)
            mNameSpace = CGToXml.sDefaultNameSpace;
        else
            mNameSpace = nameSpace;
        }

    /// <summary>
    /// Default constructor -- really only useful with the CGDynamicSerializer helper class which sets writer
    /// </summary>
    public CGToXml()
        {
        // This constructor leaves the writer null, so a writer must be assigned, for example
        // through Serialize, before any element is written.
        mNameSpace = sDefaultNameSpace;
        }

    /// <summary>
    /// Value as FIRST content --- no separator!
    /// </summary>
    [Description("Write as FIRST content data -- no separator.")]
    protected void ContentA(double value)
        {
        // The value is written straight after whatever content is already there, with no
        // separator, so this must be the first content in the element.
        mWriter.WriteValue(value);
        }

    /// <summary>
    /// Write content to XML element.
    /// </summary>
    /// <param name="loopType">
    /// Code to be written. Value to be written is "Parity" if the value is LoopType.Parity
    /// or "InteriorToLeft" if the value is LoopType.InteriorToLeft.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(LoopType loopType, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        // Any other loop kind gives an empty element rather than an error.
        if (loopType == LoopType.Parity)
            mWriter.WriteValue("Parity");
        else if (loopType == LoopType.InteriorToLeft)
            mWriter.WriteValue("InteriorToLeft");
        EndElement();
        }

    /// <summary>
    /// Write pose and its children to XML element.
    /// </summary>
    /// <param name="placement">
    /// Pose to be written.
    /// If null, the identity frame is written.
    /// </param>
    /// <param name="xparams">Passed on to the child elements.</param>
    /// <param name="name">Element name</param> 
    protected override void SerializeMember(IPlacement placement, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        // A null placement falls back to the identity frame, so the element and its three children
        // are always written.
        DTransform3d value = DTransform3d.Identity;
        if (placement != null)
            placement.GetNormalizedFrame (out value);

        StartElement(name);
        // The child order origin, vectorZ, vectorX is fixed here, and a reader that expects this
        // order depends on it staying the same.
        SerializeMember(value.Translation, xparams, "origin");
        SerializeMember(value.ColumnZ, xparams, "vectorZ");
        SerializeMember(value.ColumnX, xparams, "vectorX");
        EndElement();
        }

    /// <summary>
    /// Write 2-point to XML as pair of double coordinates.
    /// </summary>
    /// <param name="value">
    /// DPoint2d to serialize.  May not be null.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(DPoint2d value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        // The text form of the coordinates comes from XmlFormatter, so the output format changes
        // only if that class changes.
        mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
        EndElement();
        }

    /// <summary>
    /// Write 2-vector to XML as pair of double coordinates.
    /// </summary>
    /// <param name="value">
    /// DVector2d to serialize.  May not be null.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(DVector2d value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
        EndElement();
        }

    /// <summary>
    /// Write 3-point to XML as triple of double coordinates.
    /// </summary>
    /// <param name="value">
    /// DPoint3d to serialize.  May not be null.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(DPoint3d value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
        EndElement();
        }

    /// <summary>
    /// Write transform to XML content.
    /// </summary>
    /// <param name="value">
    /// DTransform3d to serialize.  May not be null.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(DTransform3d value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
        EndElement();
        }

    /// <summary>
    /// Write 3-vector XML as triple of double coordinates.
    /// </summary>
    /// <param name="value">
    /// DVector3d to serialize.  May not be null.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(DVector3d value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        mWriter.WriteValue(XmlFormatter.ContentStringOf(value));
        EndElement();
        }

    /// <summary>
    /// Write double floating point value XML content.
    /// </summary>
    /// <param name="value">value to output as content</param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(double value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        ContentA(value);
        EndElement();
        }

    /// <summary>
    /// Write string XML content.
    /// </summary>
    /// <param name="value">string to output as content</param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(string value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        // A null string gives an empty element, the same output as an empty string, so a reader
        // cannot tell the two apart.
        if (value != null)
            this.mWriter.WriteValue(value);
        EndElement();
        }

    /// <summary>
    /// Write angle value to XML content as degrees.
    /// </summary>
    /// <param name="value">
    /// Angle to serialize, as degrees.
    /// </param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(Angle value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        // The angle is written in degrees, so a reader must convert back from degrees, not
        // radians.
        ContentA(value.Degrees);
        EndElement();
        }

    /// <summary>
    /// Write boolean value XML content.
    /// </summary>
    /// <param name="value">Boolean to output as content.</param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param> 
    protected override void SerializeMember(bool value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        mWriter.WriteValue(value);
        EndElement();
        }

    /// <summary>
    /// Write integer value XML content.
    /// </summary>
    /// <param name="value">Integer to output as content.</param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void SerializeMember(int value, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        StartElement(name);
        mWriter.WriteValue(value);
        EndElement();
        }

    //
    //  <h1>chains member serialization: object, curve, position (pose)</h1>
    //

    /// <summary>
    /// Write the given object and children to XML element.
    /// </summary>
    /// <param name="value">object to be written.  May be null.</param>
    /// <param name="xparams">extended parameters passed from caller. May be null.</param>
    /// <param name="roleName">Element name.  Also was role when this object was referenced from a parent.  Used as XML element name. May be null.</param>
    protected override void SerializeMember(IGeometry value, Bentley.Collections.IExtendedParameters xparams, string roleName)
        {
        // A null role name writes no wrapper element, so the geometry's own elements go straight
        // under whatever element is open.
        if (roleName != null)
            StartElement(roleName); // note: element name may not be equal to Role, for example when Role starts with a number.

        if (value != null)
            {
            // When extended parameters are present, the dynamic serializer writes through the
            // writer directly and skips this class's Handle, so the depth count is not changed for
            // that output.
            if (xparams != null)
                DynamicXmlSerializer.Serialize(this.mWriter, xparams, value);
            else
                Handle(value, xparams, roleName);
            }

        if (roleName != null)
            EndElement();
        }

    /// <summary>
    /// Start an enumeration beginning.
    /// </summary>
    /// <param name="name">Element name</param>
    /// <param name="xparams">Ignored.</param>
    protected override void StartEnumeration(string name, Bentley.Collections.IExtendedParameters xparams)
        {
        // Lists are wrapped in an element named "ListOf" plus the item name; for example, a name
        // of "Point" gives "ListOfPoint".
        StartElement("ListOf" + name);
        }

    /// <summary>
    /// End an enumeration.
    /// </summary>
    /// <param name="name">Element name</param>
    /// <param name="xparams">Ignored.</param>
    protected override void EndEnumeration(string name, Bentley.Collections.IExtendedParameters xparams)
        {
        EndElement();
        }

    /// <summary>
    /// Begin XML object Role in caller's context.
    /// </summary>
    /// <param name="g">Geometry being written.  Ignored.</param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    /// <returns>Always true</returns>
    protected override bool StartObject(IGeometry g, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        // This always returns true, so callers always go on to write the object's members.
        StartElement(name);
        // the geometry's named text values (such as a caller's tag of what the geometry stands for) go with it, nested ones too
        if (g is Bentley.Collections.IExtendable)
            foreach (var value in ((Bentley.Collections.IExtendable)g).ExtendedData)
                if (value.Value is string)
                    mWriter.WriteAttributeString("ExtendedData." + value.Key, (string)value.Value);
        return true;
        }

    /// <summary>
    /// End XML object Role in caller's context.
    /// </summary>
    /// <param name="g">Geometry being written.  Ignored.</param>
    /// <param name="xparams">Ignored.</param>
    /// <param name="name">Element name</param>
    protected override void EndObject(IGeometry g, Bentley.Collections.IExtendedParameters xparams, string name)
        {
        EndElement();
        }

    protected XmlWriter mWriter;
    protected string mNameSpace;

    /// <summary>
    /// Increment the open-element stack
    /// </summary>
    /// <param name="name"></param>
    public void StartElement(string name)
        {
        // Only the outermost element gets the namespace; nested elements are written without one,
        // so in XML they take the default namespace already declared on that outer element.
        if (0 == mDepth && null != mNameSpace)
            mWriter.WriteStartElement(name, mNameSpace);
        else
            mWriter.WriteStartElement(name);

        // StartElement and EndElement must stay paired; an unbalanced pair leaves the depth off,
        // and the namespace is then written at the wrong level or never again.
        mDepth += 1;
        }

    /// <summary>
    /// Decrement the open-element stack
    /// </summary>
    public void EndElement()
        {
        // The depth is counted down before the writer call, so if WriteEndElement throws, the
        // count still matches the elements the caller meant to close.
        mDepth -= 1;
        mWriter.WriteEndElement();
        }
    private int mDepth;

    /// <summary>
    /// Dynamic serialization -- geometry object to output under given writer.
    /// </summary>
    /// <param name="g">Object to serialize.</param>
    /// <param name="writer">Writer to emit under.</param>
    public void Serialize(IGeometry g, System.Xml.XmlWriter writer)
        {
        // The writer given here replaces any writer set by a constructor, and it stays in use for
        // later calls.
        this.mWriter = writer;
        Handle(g, null, null);
        }
    /// <summary>
    /// Dynamic serialization with extended parameters -- geometry object to output under given writer.
    /// </summary>
    /// <param name="g">Object to serialize.</param>
    /// <param name="xparams">Extended parameters. May be null.</param>
    /// <param name="writer">Writer to emit under.</param>
    public void Serialize(IGeometry g, Bentley.Collections.IExtendedParameters xparams, System.Xml.XmlWriter writer)
        {
        this.mWriter = writer;
        Handle(g, xparams, null);
        }

    }
}
