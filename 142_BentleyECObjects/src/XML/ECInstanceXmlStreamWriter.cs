using System;
using System.IO;
using System.Text;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
{
    /// <summary>
    /// this class serializes IECInstances to an XML file that conforms to the ECInstanceDataSchema.xsd
    /// </summary>
    public class ECInstanceXmlStreamWriter : ECInstanceXmlWriter, IDisposable
    {
        XmlWriter m_writer;
        /// <summary>
        /// Constructor for ECInstanceXmlStreamWriter.  This object is used to write a stream of ECInstances as XML.
        /// </summary>
        /// <param name="stream">Byte-level stream attached to the intended ECInstance XML.  This could be a file or a memory-based stream.</param>
        public ECInstanceXmlStreamWriter (Stream stream)
            : this (stream, Encoding.Unicode)
            {
            // The chained constructor has already created a writer on this stream, and this line
            // replaces it with a new one.
            m_writer = new XmlTextWriter (stream, System.Text.Encoding.Unicode);
            }

        /// <summary>
        /// Constructor for ECInstanceXmlStreamWriter.  This object is used to write a stream of ECInstances as XML.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="encoding">The encoding of the file, usually UTF8 or UTF16 (or Unicode).</param>
        public ECInstanceXmlStreamWriter (Stream stream, Encoding encoding)
            {
            m_writer = new XmlTextWriter (stream, encoding);
            }

        /// <summary>
        /// Constructor for ECInstanceXmlStreamWriter.  This object is used to write a stream of ECInstances as XML.
        /// </summary>
        /// <param name="xmlTextWriter"></param>
        public ECInstanceXmlStreamWriter (XmlTextWriter xmlTextWriter)
            {
            if (null == xmlTextWriter)
                {
                // Dispose is called before throwing; since m_writer is still null, this only marks
                // the object disposed.
                Dispose();

                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "xmlTextWriter");
                }

            m_writer = xmlTextWriter;
            }

        /// <summary>
        /// Serialize a single instance to the active XML file.
        /// </summary>
        /// <param name="instance">the instance to serialize</param>
        public void Serialize (IECInstance instance)
            {
            if (null == instance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "instance");

            // Calls after Dispose pass a null writer here.
            Serialize (m_writer, instance);
            }

        #region IDisposable Members

        bool m_disposed;

        /// <summary>
        /// Dispose this ECInstanceXmlStreamWriter, closing the XML writer.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Dispose this ECInstanceXmlStreamWriter, closing the XML writer.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose (bool disposing)
            {
            if (!this.m_disposed)
                {
                if (disposing && (null != this.m_writer))
                    {
                    // Closing the XmlTextWriter also closes the stream it was built on.
                    this.m_writer.Close ();
                    this.m_writer = null;
                    }
                this.m_disposed = true;
                }
            }
        /// <summary>
        /// dispose the ECInstanceXmlStreamWriter
        /// </summary>
        public void Close ()
            {
            this.Dispose ();
            }
        #endregion

        }
    }
