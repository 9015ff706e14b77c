using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// Multiline element wrapper class
/// </summary>
/// <product>v10.09.00.10</product>
public partial class MultilineElement : DisplayableElement
    {
    /// <summary>
    /// Factory used for native multiline handles; it always wraps the handle in a new
    /// MultilineElement.
    /// </summary>
    static internal unsafe Element GetMultilineElement(Bentley.DgnPlatform.ElementHandle* eh)
        {
        return new MultilineElement(eh);
        }
    
    /// <summary>
    /// Caste the multiline element as MultilineQuery read-only interface
    /// </summary>
    /// <returns>
    /// return null, if this multiline element does not have this aspect
    /// </returns>
    /// <product>v10.09.00.10</product>
    public MultilineQuery AsMultilineQuery()
        {
        // Returns null when the element has no query aspect, so check the result before use.
        return MultilineQuery.GetAsMultilineQuery(this);
        }
    
    /// <summary>
    /// Caste the multiline element as MultilineEdit read-write interface
    /// </summary>
    /// <returns>
    /// return null, if this multiline element does not have this aspect
    /// </returns>
    /// <product>v10.09.00.10</product>
    public MultilineEdit AsMultilineEdit()
        {
        // Null when the element cannot be edited as a multiline.
        return MultilineEdit.GetAsMultilineEdit(this);
        }
    
    /// <summary>
    /// Caste the multiline element as AreaFillPropertiesEdit read-write interface
    /// </summary>
    /// <returns>
    /// return null, if this multiline element does not have this aspect
    /// </returns>
    /// <product>v10.09.00.10</product>
    public AreaFillPropertiesEdit AsAreaFillPropertiesEdit()
        {
        // Null when area-fill editing is not supported for this element.
        return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit(this);
        }
    
    } // class MultilineElement
} // end of Bentley.DgnPlatformNET.Elements namespace
