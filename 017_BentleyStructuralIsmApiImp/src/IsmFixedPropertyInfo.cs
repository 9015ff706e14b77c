/*
 * Describes a read-only property whose value is supplied at construction and is the same for every
 * instance; the instance passed to each method is ignored. Reads return that value, or its
 * ToString text for display. Setting, clearing, and formatting from an EC property value are all
 * refused through IsmExceptionHelper.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.Structural.Ism.ApiImp
    {
    internal class IsmFixedPropertyInfo : IsmPropertyInfo
        {
        private Object m_fixedValue;

        #region MyRegion

        public Object FixedValue
            {
            get
                {
                return m_fixedValue;
                }
            }

        public IsmFixedPropertyInfo( string propertyName,
                                          Api firstApiSupported,
                                          Api lastApiSupported,
                                          Object fixedValue )
            : base( propertyName, firstApiSupported, lastApiSupported, fixedValue.GetType(), PropertyEditability.Readable )
            {
            m_fixedValue = fixedValue;
            }

        protected override string InternalGetUserValueString( IECPropertyValue ecValue, int significantFigures )
            {
            IsmExceptionHelper.ThrowInternalError( "This method should never be called for this class." );
            return null;
            }

        protected override string InternalGetUserValueString( IECInstance ecInstance, int significantFigures )
            {
            // Display uses the value's own ToString, so the formatting follows its runtime type.
            return m_fixedValue.ToString();
            }

        protected override void InternalSetUserValueString( IECInstance ecInstance, string userValue )
            {
            IsmExceptionHelper.ThrowInternalError( "Cannot set the value of a Fixed property." );
            }

        public override bool CanForceClearProperty()
            {
            // Reported as false so that callers know not to clear it; InternalForceClearProperty
            // refuses as well.
            return false;
            }

        protected override void InternalForceClearProperty( IECInstance ecInstance )
            {
            IsmExceptionHelper.ThrowInvalidOperation( "This fixed property cannot be cleared." );
            }

        public override bool IsPropertyDefined( IECInstance ecInstance )
            {
            // The value always exists, so the property counts as defined on any instance.
            return true;
            }

        protected override Object InternalForceGetProperty( IECInstance ecInstance )
            {
            return FixedValue;
            }

        protected override void InternalForceSetProperty( IECInstance ecInstance, Object newValue )
            {
            IsmExceptionHelper.ThrowInvalidOperation( "This fixed property cannot be reset." );
            }

        #endregion

        public override void Debug_CheckConsistency( IECClass ecClass )
            {
            }
        }
    }
