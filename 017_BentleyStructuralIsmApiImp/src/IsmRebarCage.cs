/*
 * Models a rebar cage as a model object whose only own property, Bars, is a read-only reverse
 * reference list of the IsmRebar objects that point at this cage through the IsmRebar_Cage
 * relationship. Both the usage test and the standards check depend on that list, and a cage with
 * no bars is reported as one that should be removed. AssignToSubStructure assigns the cage, and
 * optionally its bars, to a substructure. The versioned interface members convert lists and
 * arguments through SC before forwarding.
 */
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Geometry;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    using IIsmRebarArrangement = Api_5_0.IIsmRebarArrangement;
	using IIsmObject = Api_5_0.IIsmObject;
	using IIsmPropertyHolder = Api_5_0.IIsmPropertyHolder;
	using IIsmRebarCage = Api_5_0.IIsmRebarCage;
	using IIsmRebarCircularArrangement = Api_5_0.IIsmRebarCircularArrangement;
	using IIsmRebarCrossTieInfo = Api_5_0.IIsmRebarCrossTieInfo;
	using IIsmRebarCrossTieInfoList = Api_5_0.IIsmRebarCrossTieInfoList;
	using IIsmRebarLayer = Api_5_0.IIsmRebarLayer;
	using IIsmRebarLayerArrangement = Api_5_0.IIsmRebarLayerArrangement;
	using IIsmRebarLayerList = Api_5_0.IIsmRebarLayerList;
	using IIsmRebarPointArrangement = Api_5_0.IIsmRebarPointArrangement;
	using IIsmRebarPointSettings = Api_5_0.IIsmRebarPointSettings;
	using IIsmRebarPolygonalArrangement = Api_5_0.IIsmRebarPolygonalArrangement;
	using IIsmRebarPolygonalArrangementPoint = Api_5_0.IIsmRebarPolygonalArrangementPoint;
	using IIsmRebarPolygonalArrangementPointList = Api_5_0.IIsmRebarPolygonalArrangementPointList;
	using IIsmRebarPolylineArrangement = Api_5_0.IIsmRebarPolylineArrangement;
	using IIsmRebarSingleArrangement = Api_5_0.IIsmRebarSingleArrangement;
	using IIsmSession = Api_5_0.IIsmSession;
	using IIsmSubObject = Api_5_0.IIsmSubObject;
	using IIsmUnitConverter = Api_5_0.IIsmUnitConverter;
	using IsmObjectType = Api_5_0.IsmObjectType;

    public class IsmRebarCage : IsmObject, IIsmRebarCage, Api_3_0.IIsmRebarCage, Api_4_0.IIsmRebarCage
    {
        #region Class initialization

        /// <summary>
        /// Hides the base class's holder info so that PropertyHolderInfo returns the cage-specific
        /// set.
        /// </summary>
        protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

		static IsmRebarCage()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.RebarCage, "IsmRebarCage");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		// This function is needed to force the class to initialize
		public static void InitializeClass() { }

		public IsmRebarCage(IECInstance ecInstance, IsmModel ismModel)
			: base(ecInstance, ismModel)
		{
		}

        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmObject.InitializePropertyHolderInfo(info);
			// Bars is a reverse reference: it is only readable here and is filled from the rebars
			// that reference this cage. It is optional, so an empty list is valid data.
			info.AddReverseReferenceListPropertyWithEcClass("Bars", Api.V2, Api.V5, "IsmRebar_Cage", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmRebar));
		}

        #endregion

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public override bool IsUsed()
        {
            // A single referencing bar is enough for the cage to count as used.
            return Bars.Count > 0;
        }

		public override void StandardsCheck(IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck(checkResults);
			checkResults.CheckUsed("ContainsBars", this, "Rebar cages without bars should be removed from the model.");
		}

		public List<IsmRebar> Bars
        {
            // An empty list is returned instead of null, so IsUsed can read Count without a null
            // test.
            get { return GetNeverNullListProperty<IsmRebar>("Bars"); }
        }

        /// <summary>
        /// WARNING: Should not be called unless either 
        /// this object is in the model the "Pend Add SubObject(...)" command
        /// was used to add this object to the model.
        /// </summary>
        public void AssignToSubStructure(IsmSubStructure ismSubStructure, bool includeBars)
        {
            // The cage itself is always assigned; its bars follow through the list overload only
            // when includeBars is true, and otherwise they keep their current assignment.
            AssignToSubStructure(ismSubStructure);
            if (includeBars)
                AssignToSubStructure(ismSubStructure, Bars);
        }

		#region Api_3_0.IIsmRebarCage Members

		IList<Api_3_0.IIsmRebar> Api_3_0.IIsmRebarCage.Bars
		{
			// SC.Cast3, Cast4 and Cast5 present the same bar list with the element type of each
			// API version.
			get { return SC.Cast3(Bars); }
		}

		#endregion

		#region Api_4_0.IIsmRebarCage Members

		IList<Api_4_0.IIsmRebar> Api_4_0.IIsmRebarCage.Bars
		{
			get { return SC.Cast4(Bars); }
		}

		void Api_4_0.IIsmRebarCage.AssignToSubStructure(Api_4_0.IIsmSubStructure ismSubStructure, bool includeBars)
		{
			// The versioned substructure argument is converted with SC.Cast before the call is
			// forwarded to the public method.
			AssignToSubStructure(SC.Cast(ismSubStructure), includeBars);
		}

		#endregion

		#region IIsmRebarCage Members

		IList<IIsmRebar> IIsmRebarCage.Bars
		{
			get { return SC.Cast5(Bars); }
		}

		void IIsmRebarCage.AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeBars)
		{
			AssignToSubStructure(SC.Cast(ismSubStructure), includeBars);
		}

		#endregion

	}
}
