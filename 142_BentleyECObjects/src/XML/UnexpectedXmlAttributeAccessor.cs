using Bentley.Collections;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Implements <see cref="NamedValueAccessor{A,B}"/> for <see cref="UnexpectedXmlAttributeContainer"/>.
    /// </summary>
    class UnexpectedXmlAttributeAccessor : NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>
        {
        }
    }
