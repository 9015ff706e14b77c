/*
 * Declares placeholder types with empty public constructors that hold no data and perform no work.
 */
namespace Bentley.DgnPlatformNET.FileIO
{
	public class MSDocument
	{

		public MSDocument()
		{
		}
	}

	public class Const_iterator
	{

		public Const_iterator()
		{
		}
	}

	public class Entry
	{

		public Entry()
		{
		}
	}

	public class Key
	{

		public Key()
		{
		}
	}

	public class ElementRefIterator
	{

		public ElementRefIterator()
		{
		}
	}
}
