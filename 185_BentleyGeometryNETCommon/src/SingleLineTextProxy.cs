/*
 * Wraps an ISingleLineText and passes each text query straight to the wrapped client, so the
 * values returned are whatever the client gives at call time.
 */
namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System.ComponentModel;

    public class SingleLineTextProxy :GeometryProxy<ISingleLineText>, ISingleLineText
        {
        public SingleLineTextProxy (ISingleLineText client) : base (client)
            {
            }

        public void GetSingleLineText([Description("Center and orientation")] out IPlacement placement,
                    [Description("text string.")] out string textString,
                    [Description("Font Name")] out string fontName,
                    [Description("character width.")] out double characterXSize,
                    [Description("character height.")] out double characterYSize,
                    [Description("Justification code..")] out int justification)
            {
            // All six out values come from a single client call.
            Client.GetSingleLineText (out placement, out textString, out fontName, out characterXSize, out characterYSize, out justification);
            }

        public void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // Passes the proxy, not the client, to the handler, so handlers receive the wrapper
            // object.
            handler.DDHandle(this);
            }
        }
    }
