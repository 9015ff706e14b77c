internal unsafe partial class ElementDumper
{
	/// <summary>Lists each element of the sets by its id, one a line, under A, B or both.</summary>
	private int Callback (Bentley.DisplayPath* path, bool inA, bool inB, void* arg)
	{
		ulong id = path->Element.Id;
		if (inA)
			m_strA.AppendLine (id.ToString ());
		if (inB)
			m_strB.AppendLine (id.ToString ());
		return 0;
	}
}
