/*
 * Round-trips objects through DynamicXmlSerializer inside a wrapping Root element, with Write and
 * Read as the paired helpers. Each element is stamped with a dynamicType attribute, so Read
 * rebuilds the type without being told it. Query shows the IXmlSerializableWithContext path, where
 * the parameters given to Deserialize reach ReadXml. LiveSessionSurrogate shows a registered
 * ObjectSurrogate swapping a deserialized object, and Holder carries an object-typed field. The
 * tests also cover renaming of old assembly and namespace names. They check rejection of untyped
 * input, of unknown types, and of plain serializable types when SecureSerialization is on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Bentley.Collections;
using Bentley.Serialization;
using Xunit;

namespace Bentley.Collections.Tests
{
    [Serializable, DataContract]
    public class Holder
    {
        [DataMember]
        public string Name;
        // Declared as object: DynamicTypeSurrogate writes it through DynamicXmlSerializer with its type.
        [DataMember]
        public object Payload;
    }

    [Serializable]
    public class Session
    {
        public int Id;
    }

    public class Query : IXmlSerializableWithContext
    {
        public string Text;

        public void WriteXml(XmlWriter writer, IExtendedParameters parameters)
        {
            writer.WriteStartElement("Query");
            // This attribute lets Deserialize pick Query again. Without it, Read fails as in the
            // "<Item/>" case below.
            DynamicXmlSerializer.WriteTypeAttribute(writer, this);
            writer.WriteAttributeString("text", Text);
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader, IExtendedParameters parameters)
        {
            // The suffix comes from the parameters passed to Read, and the ExtendedParameters
            // indexer throws when "suffix" is absent. For example, "q" read with suffix "!"
            // becomes "q!".
            Text = reader.GetAttribute("text") + (string)parameters["suffix"];
            // Skip moves past the whole element, so the serializer resumes at the next sibling.
            reader.Skip();
        }
    }

    /// <summary>Replaces every deserialized Session by the live one of the same id.</summary>
    class LiveSessionSurrogate : ObjectSurrogate
    {
        public static readonly Session Live = new Session { Id = 7 };

        public override object GetObject(object obj, Type targetType)
        {
            Session session = obj as Session;
            // Only a Session whose Id equals Live's 7 is replaced; anything else, including null,
            // passes through unchanged.
            return (null != session && session.Id == Live.Id) ? Live : obj;
        }
    }

    public class SerializationTests
    {
        static string Write(object obj, IExtendedParameters parameters = null)
        {
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                writer.WriteStartElement("Root");
                DynamicXmlSerializer.Serialize(writer, parameters, obj);
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        static object Read(string xml, IExtendedParameters parameters = null)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                // ReadStartElement consumes the Root wrapper that Write added, leaving the reader
                // on the serialized object.
                reader.ReadStartElement("Root");
                return DynamicXmlSerializer.Deserialize(reader, parameters);
            }
        }

        [Fact]
        public void ObjectsRoundTripThroughSurrogatesWithTheirTypes()
        {
            Holder holder = new Holder
            {
                Name = "h",
                Payload = new Dictionary<string, List<string>> { { "a", new List<string> { "x", "y" } } },
            };
            string xml = Write(new object[] { new Query { Text = "q" }, new Session { Id = 7 }, holder });

            // The surrogate list is static, so the surrogate is registered only around the read
            // and the list is cleared in finally to leave other tests unaffected.
            DynamicXmlSerializer.ObjectSurrogateList.Add(new LiveSessionSurrogate());
            try
            {
                object[] back = (object[])Read(xml, ExtendedParameters.Create("suffix", "!"));
                Assert.Equal("q!", ((Query)back[0]).Text);
                Assert.Same(LiveSessionSurrogate.Live, back[1]);
                Holder holderBack = (Holder)back[2];
                Assert.Equal("h", holderBack.Name);
                Assert.Equal(new[] { "x", "y" }, ((Dictionary<string, List<string>>)holderBack.Payload)["a"]);
            }
            finally
            {
                DynamicXmlSerializer.ObjectSurrogateList.Clear();
            }
        }

        [Fact]
        public void OldAssemblyAndNamespaceNamesAreConverted()
        {
            // Together the two conversions turn "Old.Collections.Tests.Query, Old.Tests" into this
            // file's Query type in the test assembly.
            DynamicXmlSerializer.AddAssemblyConversion("Old.Tests", "Bentley.Collections.Tests");
            DynamicXmlSerializer.AddNamespaceConversion("Old.Collections", "Bentley.Collections");
            // The empty suffix leaves Text exactly "a".
            Query query = (Query)Read("<Root><Query dynamicType='Old.Collections.Tests.Query, Old.Tests' text='a'/></Root>", ExtendedParameters.Create("suffix", ""));
            Assert.Equal("a", query.Text);
        }

        [Fact]
        public void DeserializeRejectsBadOrUnsafeXml()
        {
            Assert.Throws<XmlFormatError>(() => Read("<Root><Item/></Root>"));
            Assert.Throws<XmlFormatError>(() => Read("<Root><Item dynamicType='No.Such.Type, NoSuchAssembly'/></Root>"));

            // With secure serialization switched on, a Session that is only [Serializable] is
            // refused.
            IExtendedParameters secure = SecureSerialization.CreateExtendedParametersContaining(true);
            XmlFormatError error = Assert.Throws<XmlFormatError>(() => Read(Write(new Session { Id = 1 }), secure));
            Assert.Contains("not enabled", error.Message);
        }
    }
}
