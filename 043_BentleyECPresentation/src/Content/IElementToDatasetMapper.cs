using System.Data;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Utility;
using Bentley.ECSystem.Instances;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.EC.PropertyCategorization;
using Bentley.Collections.Generic;
using Bentley.EC.Presentation.Content;
using System.Data.SqlTypes;

namespace Bentley.EC.Presentation.Content
	{
	#region interface declaration

	///<summary>
	///A class used by Tier 2 plugin ContentServices to maps elements to a Dataset as presented to IApplicationRenderers.
	///This interface converts the node into a dataRow with its relationships, and properties.
	///</summary>
	public interface IElementToDatasetMapper
		{
		/// <summary>
		/// Converts the node into a dataRow with its relationships, and properties.
		/// </summary>
		/// <param name="connection">The specified connection to pass.</param>
		/// <param name="contentGroup">The specified content group to pass.</param>
		/// <param name="element">The specified element to pass.</param>
		/// <param name="dataSet">The specified dataSet to pass.</param>
		void AddElementToDataset (RepositoryConnection connection, ContentGroup contentGroup, object element, DataSet dataSet);
		}
	#endregion
	}
