namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using Bentley.ECObjects.Instance;

	/// <summary>
	/// Carries the instance and the span in metres through the shared-cell callback's user
	/// argument.
	/// </summary>
	internal class SteelJoistTemplateParameters
		{
		/// <summary>
		/// The steel joist family ECInstance we are currently working off of.
		/// </summary>
		
		private IECInstance			m_instance;

		/// <summary>
		/// The span length of this template, in meters.
		/// </summary>
		
		private double							m_spanLength;

		/// <summary>
		///  Initializes a new instance of the SteelJoistTemplateParameters class.
		/// </summary>

		public SteelJoistTemplateParameters (IECInstance instance)
			{
			m_instance = instance;
			// The span starts at zero, and callers set it for each cell before building.
			m_spanLength = 0.0;
			}

		/// <summary>
		/// Gets the associated ECInstance.
		/// </summary>
		
		public IECInstance		Instance { get { return m_instance; } }
		
		/// <summary>
		/// Gets/sets the span length.
		/// </summary>
		
		public double		SpanLength { get { return m_spanLength; } set { m_spanLength = value; } }
		}
	}
