using System;
using System.Runtime.Serialization;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Query.Conditions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Utility;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.History;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Xml;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence.Operations;

namespace Bentley.EC.Presentation.Content
	{
	///<summary>
	/// Describes the operations defines and policies of a Presentation Content deployment implementation.
	///</summary>
	///<remarks>
	///<para>
	///Caching and Transmission.  Labeled on PropertyGrids and Renderer custom actions (alternate tabs).
	///PassTheAPIConnectionMgmtPolicy.
	///</para>
	///</remarks>
	[DataContract]
	[Serializable]
	public class ContentServicePolicy : Bentley.ECSystem.ECServicePolicy
		{
		#region construction

		/// <summary>
		/// Creates a default policy.
		/// </summary>
		public ContentServicePolicy() : base()
			{
			}
		/// <summary>
		/// Constructor for ContentServicePolicy.
		/// </summary>
		/// <param name="setToDefault">The Settings of default to set to be true or false.</param>
		public ContentServicePolicy (bool setToDefault) : base (setToDefault)
			{

			}
		#endregion constuction

		// Behaviour changes to all methods affect a call on this ServicePolicy.
        /// <summary>
        /// Gets  and sets whether the ContentService will return the specified image.
        /// </summary>
		[DataMember]
		public String IncludeImage { get; set; }
        /// <summary>
        /// Get and sets whether the data in ContentService will be pagable.
        /// </summary>
		[DataMember]
		public bool IsPageable { get; set; }

        /// <summary>
        /// Gets and sets a value indicating whether dateTransLationOn or not.
        /// </summary>
		[DataMember]
		public bool DateTransLationOn { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicates whether to translate user friendly preexisting values to business moniker.
        /// </summary>
		[DataMember]
		public bool ValueTransLationOn { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicates whether BeLocal translation is on or not.
        /// </summary>
		[DataMember]
		public bool LocalizationOn { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicates whether RICS units translation is on or not.
        /// </summary>
		[DataMember]
		public bool UnitsTransLationOn { get; set; }

        /// <summary>
        /// Gets and say whether the text is formatted or not.
        /// </summary>
		[DataMember]
		public bool FormatText { get; set; }

		}

	}
