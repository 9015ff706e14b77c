using Bentley.ClashDetection;

internal partial class ElementDumper
{
    /// <summary>
    /// Collects text for set A and set B in two separate builders that are filled during
    /// construction.
    /// </summary>
    private readonly System.Text.StringBuilder m_strA;
    private readonly System.Text.StringBuilder m_strB;

    public ElementDumper(ElementSet setA, ElementSet setB)
    {
        m_strA = new System.Text.StringBuilder();
        m_strB = new System.Text.StringBuilder();

        unsafe
        {
            // The traversal runs entirely inside the constructor, so AList and BList are complete
            // as soon as the object exists.
            ElementSet.Traverse(Callback, setA, setB, null);
        }
    }

    public string AList
    {
        get
        {
            return m_strA.ToString();
        }
    }

    public string BList
    {
        get
        {
            return m_strB.ToString();
        }
    }
}
