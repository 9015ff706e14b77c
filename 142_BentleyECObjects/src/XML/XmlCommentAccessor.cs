using Bentley.Collections;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Implements <see cref="NamedValueAccessor{A,B}"/> for <see cref="XmlCommentContainer"/>.
    /// </summary>
    class XmlCommentAccessor : NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>
        {
        }
    }
