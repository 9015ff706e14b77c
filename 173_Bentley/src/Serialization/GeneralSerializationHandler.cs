using System;
using System.ServiceModel.Channels;

using System.Xml.Schema;
using Bentley.Collections;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Configuration;
using System.Xml.Serialization;


namespace Bentley.Serialization
    {
    /// <summary>
    /// DataContractSerializationHandler that attempts to detect and serialize any type that could possibly be serialized by DataContractSerializarer.
    /// 
    /// Generic data handler that detects:
    ///     Serializable objects that are not classes.
    ///     Classes redifned as datacontracts that contain parameterless constructors.
    ///     
    /// Everything else is handded down to the wire and handled by the Windows Communication Foundation
    /// </summary>
    internal class GeneralSerializationHandler : DataContractSerializationHandler
        {
        const string XmlElementDataContractObject = "DataContractObject";



        /// <summary>
        /// Used to indicate if the type and object can be handled and serialized by this class.
        /// </summary>
        /// <param name="obj">Object to serialize</param>
        /// <param name="parameters">User-defined parameters</param>
        /// <returns></returns>
        public override bool CanSerialize(object obj, IExtendedParameters parameters)
            {
            // obj must not be null, because GetType is called on it and a null reference throws
            // NullReferenceException.
            Type type = obj.GetType();

            // Accepts types marked [Serializable] and objects implementing IXmlSerializable. The
            // extended parameters are not consulted in this check.
            if (true == type.IsSerializable ||
                obj is IXmlSerializable)
                {
                return true;
                }
            return false;
            }
        }


    }
