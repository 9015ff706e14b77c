/*
 * Exposes a string-valued custom property, editable from API V2 through V5. Its reads, writes,
 * clears and existence checks go to IsmCustomPropertyHelper under this property's name rather than
 * to an EC property value. For display, a struct array of Key/Value members is rendered as an XML
 * tree with one node per entry. Only the instance-based user-value overload is served; the
 * overload that takes a property value reports an internal error.
 */
using System;
using System.Xml;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
    {
    internal class IsmCustomPropertyInfo : IsmPropertyInfo
        {
        public IsmCustomPropertyInfo( string propertyName )
            : base( propertyName, Api.V2, Api.V5, typeof(String), PropertyEditability.Editable )
            {
            }

        public override bool IsCustomProperty
            {
            get
                {
                return true;
                }
            }

        protected override string InternalGetUserValueString( IECPropertyValue ecValue, int significantFigures )
            {
            // A custom property has no single EC property value to format, so callers must use the
            // instance overload.
            IsmExceptionHelper.ThrowInternalError( "This method should never be called for this class." );
            return null;
            }

        protected override string InternalGetUserValueString( IECInstance ecInstance, int significantFigures )
            {
            // significantFigures is not used, since the helper's text is handed back without
            // numeric formatting.
            return IsmCustomPropertyHelper.GetCustomProperty( ecInstance, PropertyName );
            }

        protected override void InternalSetUserValueString( IECInstance ecInstance, string userValue )
            {
            IsmCustomPropertyHelper.SetCustomProperty( ecInstance, PropertyName, userValue );
            }

        protected override bool InternalGetPropertyObjectTreeViewContent( IECPropertyValue ecValue, XmlDocument xmlDoc, int significantFigures )
            {
            var ecStructArray = ecValue as IECStructArrayValue;
            if ( ecStructArray == null )
                {
                return false; // No object tree view content. Our base class will do something sensible.
                }


            // With no document the method still returns true, reporting that content exists
            // without building any.
            if ( xmlDoc != null )
                {
                XmlElement customPropertiesNode = xmlDoc.CreateElement( "CustomProperties" );
                XmlAttribute displayLabelAttrib = xmlDoc.CreateAttribute( "displayLabel" );
                displayLabelAttrib.Value = ecValue.AccessString;
                customPropertiesNode.Attributes.Append( displayLabelAttrib );
                // This element becomes the document's root, so xmlDoc must not already have a
                // document element, because XmlDocument allows only one.
                xmlDoc.AppendChild( customPropertiesNode );

                int count = ecStructArray.Count;
                for ( int index = 0; index < count; index++ )
                    {
                    // For example, a member with Key "Fire rating" and Value "2h" yields a
                    // CustomProperty element with displayLabel "Fire rating" and text "2h".
                    var ecStructMember = (IECStructValue) ecStructArray[ index ];
                    XmlElement customPropertyNode = xmlDoc.CreateElement( "CustomProperty" );

                    // display the custom property name as a tree node display label
                    string memberName = ecStructMember[ "Key" ].StringValue;
                    XmlAttribute memberDisplayLabelAttrib = xmlDoc.CreateAttribute( "displayLabel" );
                    memberDisplayLabelAttrib.Value = memberName;

                    // display the custom property value as the tree node text
                    string memberValue = ecStructMember[ "Value" ].StringValue;
                    XmlText memberValueNode = xmlDoc.CreateTextNode( memberValue );

                    customPropertyNode.AppendChild( memberValueNode );
                    customPropertyNode.Attributes.Append( memberDisplayLabelAttrib );
                    customPropertiesNode.AppendChild( customPropertyNode );
                    }
                }

            return true;
            }

        public override bool CanForceClearProperty()
            {
            // Unlike fixed properties, a custom property can always be cleared.
            return true;
            }

        protected override void InternalForceClearProperty( IECInstance ecInstance )
            {
            IsmCustomPropertyHelper.ClearCustomProperty( ecInstance, PropertyName );
            }

        public override bool IsPropertyDefined( IECInstance ecInstance )
            {
            // Existence is asked of the helper for each instance rather than taken from the class
            // schema.
            return IsmCustomPropertyHelper.IsCustomPropertyDefined( ecInstance, PropertyName );
            }

        protected override Object InternalForceGetProperty( IECInstance ecInstance )
            {
            return IsmCustomPropertyHelper.GetCustomProperty( ecInstance, PropertyName );
            }

        protected override void InternalForceSetProperty( IECInstance ecInstance, Object newValue )
            {
            var newStr = newValue as string;
            // Non-string values are rejected; a null value sets nothing, so the stored value stays
            // as it was rather than being cleared.
            if ( newStr == null && newValue != null )
                {
                IsmExceptionHelper.ThrowInvalidOperation( "Custom properties can only be set to string values." );
                }
            if ( newStr != null )
                {
                IsmCustomPropertyHelper.SetCustomProperty( ecInstance, PropertyName, newStr );
                }
            }


        public override void Debug_CheckConsistency( IECClass ecClass )
            {
            }
        }
    }
