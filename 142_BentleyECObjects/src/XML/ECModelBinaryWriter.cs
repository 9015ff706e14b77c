using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// The main class for serializing an IECModel's contents to a binary form.
    /// </summary>
    public class ECModelBinaryWriter : ECBinaryWriter
        {
        /// <summary>
        /// Runs twice with the same model: once to gather strings and once to write, so both passes
        /// must visit exactly the same names and values in the same order.
        /// </summary>
        private void SerializeModelBody (IECModel model, bool gatherStringsOnly)
            {
            // The model's assembly qualified type name is stored as an attribute of the element.
            StartContentElementWithAttributes ("MODEL", null, null, "Type", model.GetType ().AssemblyQualifiedName, false, gatherStringsOnly);
            if (null != model.Name)
                WriteAttribute ("Name", model.Name, gatherStringsOnly, false);
            if (null != model.Description)
                WriteAttribute ("Description", model.Description, gatherStringsOnly, false);
            if (null != model.DisplayLabel)
                WriteAttribute ("DisplayLabel", model.DisplayLabel, gatherStringsOnly, false);
            // The end marker is written only on the writing pass, since the gathering pass writes
            // nothing to the stream.
            if (!gatherStringsOnly)
                WriteEndAttributeList ();
            // Relationships are skipped here and written in the second loop, so every plain
            // instance comes before any relationship.
            foreach (IECInstance instance in model.GetInstances())
                {
                if (instance is IECRelationshipInstance)
                    continue;
                SerializeInstanceBody(instance, gatherStringsOnly, null);
                }
            foreach (IECInstance instance in model.GetRelationshipInstances ())
                {
                SerializeInstanceBody(instance, gatherStringsOnly, null);
                }
            }

        #region Serialize methods

        // Serialize core routine implementation
        // *** NOTE *** Serialize routines should call ONLY this routine

        /// <summary>
        /// Serializes the ECBinaryWriter contents to a stream
        /// </summary>
        /// <param name="stream">Stream to which the contents are to be written</param>
        /// <param name="model">ECModel containing the data to be written</param>
        /// <param name="fixedStringTable">String table used for serialization.  Appropriate indices for an ECModel of the given class type.  Null if no such table is avaiable.</param>
        protected void SerializeModel (Stream stream, IECModel model, IStringTableAccessor fixedStringTable)
            {
            // Hook up service objects
            m_stream = stream;
            // A fresh table per call keeps strings from an earlier model out of this one.
            m_stringTable = new StringTableForWriter ();
            m_fixedStringTable = fixedStringTable;
            // Without a fixed table m_maxFixedIndex is not set here and keeps whatever value it
            // already had.
            if (m_fixedStringTable != null)
                m_maxFixedIndex = m_fixedStringTable.MaximumReservedIndex;

            // Write out header
            WriteHeader ();

            // Collect strings in the instance metadata
            SerializeModelBody (model, true);

            // Write out string table
            WriteStringTable ();

            // Serialize object body.
            SerializeModelBody (model, false);

            // Disconnect service objects
            m_stream = null;
            // The table and stream are released after writing; if writing throws, they stay set
            // until the next call replaces them.
            m_stringTable = null;
            m_fixedStringTable = null;
            }

        #region public Serialize methods

        /// <summary>
        /// Serializes the ECModel to a stream.
        /// </summary>
        /// <param name="stream">Stream to serialize to.</param>
        /// <param name="model">ECModel to serialize.</param>
        public void Serialize (Stream stream, IECModel model)
            {
            Serialize (stream, model, null);
            }

        /// <summary>
        /// Serializes the EModel to a stream using a given string table accessor.
        /// </summary>
        /// <param name="stream">Stream to serialize to.</param>
        /// <param name="model">EModel to serialize.</param>
        /// <param name="fixedStringTable">The string table to use for serialization.</param>
        public void Serialize (Stream stream, IECModel model, IStringTableAccessor fixedStringTable)
            {
            SerializeModel (stream, model, fixedStringTable);
            }

        /// <summary>
        /// Serializes a ECModel to a byte[] directly.
        /// </summary>
        /// <param name="model">ECModel to serialize.</param>
        /// <returns>A binary representation of the ECModel as a byte[].</returns>
        public byte[] Serialize (IECModel model)
            {
            // The whole model is held in memory before being copied out by ToArray.
            MemoryStream stream = new MemoryStream ();
            Serialize (stream, model);
            byte[] ret = stream.ToArray ();
            stream.Close ();
            return (ret);
            }

        /// <summary>
        /// Serializes a ECModel to a byte[] directly.
        /// </summary>
        /// <param name="model">ECModel to serialize.</param>
        /// <param name="fixedStringTable">The string table to use for serialization.</param>
        /// <returns>A binary representation of the ECModel as a byte[].</returns>
        public byte[] Serialize (IECModel model, IStringTableAccessor fixedStringTable)
            {
            MemoryStream stream = new MemoryStream ();
            Serialize (stream, model, fixedStringTable);
            byte[] ret = stream.ToArray ();
            stream.Close ();
            return (ret);
            }
        #endregion

        #endregion
        }
    }
