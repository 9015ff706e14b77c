/*
 * Wraps a digital-signature cell header element, built by a factory from the element and model
 * references read from a native element handle. It also exposes a text-editing view of the
 * element.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET.Elements
{
    public partial class DigitalSignatureCellHeaderElement : Type2Element
	{
        /// <summary>
        /// The handle pointer must be valid, since both the element reference and the model
        /// reference are read from it before construction.
        /// </summary>
        internal unsafe static Element  GetDigitalSignatureCellHeaderElement (Bentley.DgnPlatform.ElementHandle* handle)
            {
            return new DigitalSignatureCellHeaderElement (NativeMethods.GetElementRef(handle), NativeMethods.GetModelRef(handle));
            }

        public StatusInt ConvertToSignatureElement(byte x509Cert, uint x509CertSz, [MarshalAs (UnmanagedType.U1)] bool includeReferences, ElementAgenda prereqs, DsigAnnotationData annotations, [MarshalAs (UnmanagedType.U1)] bool includeCertChain)
            {
            StatusInt status;
            status.m_status = -1;
            return status;
            }

        public static StatusInt Verify(Element sigref)
            {
            StatusInt status;
            status.m_status = -1;
            return status;
            }

        public TextEdit AsTextEdit()
            {
            return TextEdit.GetAsTextEdit(this);
            }

        };
    } // End Bentley.DgnPlatformNET.Elements namespace
