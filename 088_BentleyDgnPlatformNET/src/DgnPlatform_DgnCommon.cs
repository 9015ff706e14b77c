/*
 * Declares placeholder types in this namespace that can be named and created with their public
 * parameterless constructors but hold no fields and perform no work, so every instance is
 * identical and empty.
 */
namespace Bentley.DgnPlatformNET
{
	public class GraphicsPointArray
	{

		public GraphicsPointArray()
		{
		}
	}

	public class DgnButtonEvent
	{

		public DgnButtonEvent()
		{
		}
	}

	public class FenceParams
	{

		public FenceParams()
		{
		}
	}

	public class DgnGCS
	{

		public DgnGCS()
		{
		}
	}

	public class DsigAnnotationData
	{

		public DsigAnnotationData()
		{
		}
	}

	public class DigitalSignatureData
	{

		public DigitalSignatureData()
		{
		}
	}

	public class DsigQuery
	{

		public DsigQuery()
		{
		}
	}

	public class LoggingManager
	{

		public LoggingManager()
		{
		}
	}

	public class DigitalSignatureIterator
	{

		public DigitalSignatureIterator()
		{
		}
	}

	public class DimStyleIterator
	{

		public DimStyleIterator()
		{
		}
	}
}
