/*
 * Reads a binary model. After the header and string table, the first element must describe the
 * model's type, name, description and display label, and every following class record is
 * instantiated and added to that model. The model itself is created by reflection from the stored
 * type name. While reading, LocateInstance points at GetInstance, so instance references are
 * resolved against the model being built. m_model still holds the last model read after
 * Deserialize returns.
 */
using System;
using System.IO;
using System.ComponentModel;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Reads binary memory / streams created from 
    /// </summary>
    public class ECModelBinaryReader : ECInstanceBinaryReader
        {
        /// <summary>
        /// The model under construction; GetInstance looks instances up in it.
        /// </summary>
        private IECModel m_model;

        /// <summary>
        /// Deserializes an ECModel from a byte array.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="stopIfCantDeserializeInstance"></param>
        /// <returns></returns>
        public IECModel Deserialize (byte [] data, bool stopIfCantDeserializeInstance)
            {
            Stream stream = new MemoryStream (data, false);
            IECModel model = Deserialize (stream, stopIfCantDeserializeInstance);
            stream.Close();
            return model;
            }

        /// <summary>
        /// Deserializes an ECModel from a stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="stopIfCantDeserializeInstance"></param>
        /// <returns></returns>
        public IECModel Deserialize (Stream stream, bool stopIfCantDeserializeInstance)
            {
            // Both shorter overloads pass no schema and no create-instance delegate.
            return Deserialize (stream, null, stopIfCantDeserializeInstance, null);
            }

        /// <summary>
        /// Deserializes an ECModel from a stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="stopIfCantDeserializeInstance"></param>
        /// <returns></returns>
        public IECModel Deserialize (Stream stream, IECSchema schema, bool stopIfCantDeserializeInstance, CreateInstanceDelegate createInstanceDelegate)
            {
            m_stream = stream;
            m_stringTable = null;
        
            ReadAndVerifyHeader ();
            ReadStringTable ();

            m_model = ReadAndInstantiateModel ();            
            // The locator is set only after the model exists, so lookups made while reading
            // instances search that model.
            LocateInstance = new LocateInstanceDelegate (this.GetInstance);

            // create and read all the instances in the model.
            if (null != m_model)
                {
                // Class records are read until the stream's length is reached; records that
                // produce null are not added to the model.
                long endPosition = m_stream.Length;
                while (m_stream.Position < endPosition)
                    {
                    IECInstance instance = ReadAndInstantiateClass (schema, stopIfCantDeserializeInstance, createInstanceDelegate);
                    if (null != instance)
                        m_model.AddInstance (instance);
                    }
                }

            m_stream = null;
            m_stringTable = null;

            return m_model;
            }

        internal IECInstance GetInstance (IECSchema schema, string fullClassName, string instanceId, CreateInstanceDelegate createInstanceDelegate)
            {
            // The create-instance delegate is not used; lookup is left to ECModelXmlReader, run
            // against m_model.
            return ECModelXmlReader.GetInstance (schema, fullClassName, instanceId, m_model);
            }

        /// <summary>
        /// Reads the model instance out of the stream and creates it
        /// </summary>
        /// <returns></returns>
        IECModel ReadAndInstantiateModel ()
            {
            // The first byte after the string table must be an element-with-attributes token. The
            // error reports Position - 1, the offset of that byte, because ReadByte has already
            // advanced.
            TokenType type = (TokenType)(byte) m_stream.ReadByte ();
            if (TokenType.ContentElementWithAttrCode != type)
                {
                throw new ECObjectsException.BinaryReader (String.Format ("First Element is not the model identifier at position {0}", m_stream.Position - 1));
                }

            // The element name is read and discarded.
            ReadStringRef();
            string attributeName, value;
            string typeName = null, name = null, description = null, label = null;
            // Unrecognized attributes are ignored, and a repeated attribute keeps its last value;
            // any of the four may stay null.
            while (ReadAttribute (out attributeName, out value))
                {
                switch (attributeName)
                    {
                    case "Type":
                        typeName = value;
                        break;
                    case "Name":
                        name = value;
                        break;
                    case "Description":
                        description = value;
                        break;
                    case "DisplayLabel":
                        label = value;
                        break;
                    default:
                        break;
                    }
                }

            IECModel model = null;
            
            Type modelType = Type.GetType (typeName);
            // The named type must resolve and implement IECModel. Activator.CreateInstance then
            // needs a public parameterless constructor, and any failure there leaves model null.
            if ( null != modelType && typeof (IECModel).IsAssignableFrom (modelType) )
                {
                try
                    {
                    model = Activator.CreateInstance (modelType) as IECModel;
                    }
                catch (Exception ex)
                    {
                    string msg = ex.Message;
                    }
                }

            // Every failure to get a model, including an unknown or unsuitable type, ends in this
            // exception.
            if (null == model)
                {
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "m_model");
                }

            model.Name = name;
            model.Description = description;
            model.DisplayLabel = label;

            return model;
            }
        }
    }
