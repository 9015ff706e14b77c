/*
 * Recovers strings at run time by XORing each character with a mask built from a 16-byte table.
 * The table is read from an embedded manifest resource whose name is itself produced by XORing a
 * literal.
 */
using System.IO;
using System.Reflection;

internal sealed class StringResources
{
	public static string Lookup(string text, int key)
	{
		return ResourceDecoder.Instance.Decode(text, key);
	}

	/// <summary>
	/// Each character is XORed with 132, so applying the same step twice restores the input.
	/// </summary>
	public static string BuildKey()
	{
		char[] chars = "ÆÅÆ÷".ToCharArray();
		for (int i = chars.Length - 1; i >= 0; i--)
			chars[i] = (char)(chars[i] ^ 132);
		return new string(chars);
	}

	private sealed class ResourceDecoder
	{
		private static readonly KeyProvider ResourceName = new KeyProvider(BuildKey);
		public static readonly ResourceDecoder Instance = new ResourceDecoder();
		private byte[] m_Table;

		private ResourceDecoder()
		{
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName());
			if (stream != null)
			{
				m_Table = new byte[16];
				stream.Read(m_Table, 0, m_Table.Length);
			}
		}

		/// <summary>
		/// Only the key's low four bits choose the table byte, and the full key is then ORed in.
		/// Because XOR with an unchanged mask is reversible, the same call both encodes and
		/// decodes, and empty text returns empty.
		/// </summary>
		public string Decode(string text, int key)
		{
			char[] chars = text.ToCharArray();
			for (int i = chars.Length - 1; i >= 0; i--)
				chars[i] = (char)(chars[i] ^ (m_Table[key & 15] | key));
			return new string(chars);
		}
	}

	private delegate string KeyProvider();
}
