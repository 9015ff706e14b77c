/*
 * On construction, walks set A and set B once through ElementSetTraversal with Callback as the
 * delegate. AList and BList expose the two builders' contents as strings.
 */
using Bentley.ClashDetection;

internal unsafe partial class ElementDumper
{
	private readonly System.Text.StringBuilder m_strA;
	private readonly System.Text.StringBuilder m_strB;

	public ElementDumper (ElementSet setA, ElementSet setB)
	{
		m_strA = new System.Text.StringBuilder ();
		m_strB = new System.Text.StringBuilder ();
		ElementSetTraversal.Traverse (new ElementSetTraverseDelegate (Callback), setA, setB, 0);
	}

	public string AList { get { return m_strA.ToString (); } }
	public string BList { get { return m_strB.ToString (); } }
}
