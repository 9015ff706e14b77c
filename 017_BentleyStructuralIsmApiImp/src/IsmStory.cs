/*
 * A story in the structural model, with its data kept as named properties on the IsmObject base
 * rather than in fields. The static constructor builds one shared IsmPropertyHolderInfo that
 * registers ReferenceElevation, MembersOn and Grids, and PropertyHolderInfo hands that info to the
 * base class. The typed properties read and write through GetProperty, GetNeverNullListProperty
 * and SetProperty using those same names, so a name changed in one place must be changed in the
 * other. AddGrid and RemoveGrid read the grid list, change it and write the whole list back. The
 * explicit interface members for three API versions forward to the public members.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using System.Collections.Generic;

    /// <summary>
    /// A story of the structural model.
    /// </summary>
    public class IsmStory : IsmObject, Api_3_0.IIsmStory, Api_4_0.IIsmStory, Api_5_0.IIsmStory
    {
        /// <summary>
        /// Shared by every IsmStory instance and assigned once, in the static constructor;
        /// PropertyHolderInfo returns it to the base class.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        // static initialization required by managed code...
        static IsmStory()
        {
            // The holder info is created before any properties are registered into it, so this
            // line has to stay ahead of the InitializePropertyHolderInfo call.
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.Story, "IsmStory");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The body is empty, but calling any static member makes C# run the static constructor
        /// first, so a call here forces the property registration to happen.
        /// </summary>
        public static void InitializeClass()
        {
        }

        /// <summary>
        /// This hides the base method of the same name. It calls the base version first, so the
        /// inherited properties are registered before this class adds its three.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmObject.InitializePropertyHolderInfo(info);

            info.AddEcDoubleProperty("ReferenceElevation",
                                     Api.V1,
                                     Api.V5,
                                     PropertyEditability.Editable,
                                     "L");
            // MembersOn is registered as a reverse reference list that is only Readable, which is
            // why the class gives it a getter and no setter.
            info.AddReverseReferenceListPropertyWithEcClass("MembersOn",
                                                            Api.V1,
                                                            Api.V5,
                                                            "IsmMember_Story",
                                                            PropertyEditability.Readable,
                                                            ReferenceRequirement.Optional,
                                                            typeof(IsmMember));
            // Grids is an Editable forward reference list, so callers may set it directly or
            // through AddGrid and RemoveGrid.
            info.AddForwardReferenceListPropertyWithEcClass("Grids",
                                                            Api.V2,
                                                            Api.V5,
                                                            "IsmStory_Grids",
                                                            PropertyEditability.Editable,
                                                            ReferenceRequirement.Optional,
                                                            typeof(IsmGrid));
        }

        /// <summary>
        /// The base class calls this to reach the per-class property table; every instance returns
        /// the same static object.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public IsmStory(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        // ---------------------------------------------------
        public override bool IsUsed()
        {
            // A story counts as used only when at least one member sits on it; grids attached to
            // it do not count.
            return MembersOn.Count > 0;
        }

        // ---------------------------------------------------
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // Both checks pass a distinct key to CheckNonNull. Because ReferenceElevation is a
            // nullable double, it reads as null whenever it has not been set.
            checkResults.CheckNonNull("Name.Required", this, this.Name, "Name must be set.");
            checkResults.CheckNonNull("ReferenceElevation.Required", this, this.ReferenceElevation, "ReferenceElevation should be set (if possible).");
        }

        // ---------------------------------------------------
        /// <summary>
        /// Adds an element to a List bound to 'Grids' and returns 'true' if in fact something changed.
        /// </summary>
        public bool AddGrid(IsmGrid grid)
        {
            // The duplicate test and the write-back both work on the list that the getter returns.
            List<IsmGrid> list = Grids;
            if (list.Contains(grid))
            {
                // When the grid is already present, nothing is written and false is returned. For
                // example, with grids [A, B], AddGrid(B) returns false.
                return false;
            }
            else
            {
                list.Add(grid);
                // The changed list is stored back through the setter, so the change goes through
                // SetProperty. For example, with grids [A, B], AddGrid(C) stores [A, B, C] and
                // returns true.
                this.Grids = list;
                return true;
            }
        }

        // ---------------------------------------------------
        /// <summary>
        /// Copies the shadow id from the object with the same name.
        /// </summary>
        public bool CopyShadowIdByName()
        {
            // The result is passed through unchanged from the inherited
            // InternalCopyShadowIdByName.
            return this.InternalCopyShadowIdByName();
        }

        // ---------------------------------------------------
        /// <summary>
        /// Gets if available or sets a(ny) List value for the property named 'Grids'.
        /// </summary>
        public List<IsmGrid> Grids
        {
            get
            {
                // Reading goes through GetNeverNullListProperty, which is what AddGrid, RemoveGrid
                // and AssignToSubStructure iterate over or change.
                return GetNeverNullListProperty<IsmGrid>("Grids");
            }
            set
            {
                // Setting replaces the whole stored list with the value given.
                SetProperty("Grids", value);
            }
        }

        // ---------------------------------------------------
        /// <summary>
        /// Gets the List value for the property named 'MembersOn'.
        /// </summary>
        public List<IsmMember> MembersOn
        {
            get
            {
                // The list is read from the property store under the registered name MembersOn.
                return GetNeverNullListProperty<IsmMember>("MembersOn");
            }
        }

        // ---------------------------------------------------
        /// <summary>
        /// Gets if available or sets a(ny) Nullable&lt;double&gt; value for the property named 'ReferenceElevation'.
        /// </summary>
        public double? ReferenceElevation
        {
            get
            {
                // The stored value is cast to double?, so an unset elevation comes back as null
                // rather than zero.
                return (double?)GetProperty("ReferenceElevation");
            }
            set
            {
                SetProperty("ReferenceElevation", value);
            }
        }

        // ---------------------------------------------------
        /// <summary>
        /// Removes an element from a List bound to 'Grids' and returns 'true' if in fact something changed.
        /// </summary>
        public bool RemoveGrid(IsmGrid grid)
        {
            List<IsmGrid> list = Grids;
            if (!list.Contains(grid))
            {
                // When the grid is absent, nothing is written and false is returned.
                return false;
            }
            else
            {
                // List.Remove takes out only the first matching entry. For example, [A, B, A]
                // minus A gives [B, A], which is then written back.
                list.Remove(grid);
                this.Grids = list;
                return true;
            }
        }

        // ---------------------------------------------------
        public void AssignToSubStructure(IsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn)
        {
            // The story itself is assigned first, through the inherited single-argument overload;
            // the grids and members follow only when their flags are set.
            this.AssignToSubStructure(ismSubStructure);

            if (includeGrids)
            {
                foreach (IsmGrid element in this.Grids)
                {
                    // Each grid is assigned with its own flag set to true.
                    element.AssignToSubStructure(ismSubStructure, true);
                }
            }

            if (includeMembersOn)
            {
                // The members on this story are passed as a whole list to an inherited overload.
                AssignToSubStructure(ismSubStructure, MembersOn);
            }
        }

        #region interface generated

        /// <summary>
        /// In this region each member converts its argument or result and forwards to the matching
        /// public member, so the behaviour is the same under every API version.
        /// </summary>
        bool Api_3_0.IIsmStory.AddGrid(Api_3_0.IIsmGrid grid)
        {
            return this.AddGrid(SC.Cast(grid));
        }

        bool Api_3_0.IIsmStory.CopyShadowIdByName()
        {
            return this.CopyShadowIdByName();
        }

        /// <summary>
        /// Setting through this interface replaces the whole grid list, in the same way as the
        /// public setter.
        /// </summary>
        IList<Api_3_0.IIsmGrid> Api_3_0.IIsmStory.Grids
        {
            get
            {
                return SC.Cast3(this.Grids);
            }
            set
            {
                this.Grids = SC.Cast(value);
            }
        }

        /// <summary>
        /// Only a getter is exposed, which matches MembersOn being registered as Readable.
        /// </summary>
        IList<Api_3_0.IIsmMember> Api_3_0.IIsmStory.MembersOn
        {
            get
            {
                return SC.Cast3(this.MembersOn);
            }
        }

        double? Api_3_0.IIsmStory.ReferenceElevation
        {
            get
            {
                return this.ReferenceElevation;
            }
            set
            {
                this.ReferenceElevation = value;
            }
        }

        bool Api_3_0.IIsmStory.RemoveGrid(Api_3_0.IIsmGrid grid)
        {
            return this.RemoveGrid(SC.Cast(grid));
        }
        bool Api_4_0.IIsmStory.AddGrid(Api_4_0.IIsmGrid grid)
        {
            return this.AddGrid(SC.Cast(grid));
        }

        bool Api_4_0.IIsmStory.CopyShadowIdByName()
        {
            return this.CopyShadowIdByName();
        }

        IList<Api_4_0.IIsmGrid> Api_4_0.IIsmStory.Grids
        {
            get
            {
                return SC.Cast4(this.Grids);
            }
            set
            {
                this.Grids = SC.Cast(value);
            }
        }

        IList<Api_4_0.IIsmMember> Api_4_0.IIsmStory.MembersOn
        {
            get
            {
                return SC.Cast4(this.MembersOn);
            }
        }

        double? Api_4_0.IIsmStory.ReferenceElevation
        {
            get
            {
                return this.ReferenceElevation;
            }
            set
            {
                this.ReferenceElevation = value;
            }
        }

        bool Api_4_0.IIsmStory.RemoveGrid(Api_4_0.IIsmGrid grid)
        {
            return this.RemoveGrid(SC.Cast(grid));
        }

        /// <summary>
        /// The call forwards to the three-argument public overload with both include flags
        /// unchanged.
        /// </summary>
        void Api_4_0.IIsmStory.AssignToSubStructure(Api_4_0.IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn)
        {
            this.AssignToSubStructure(SC.Cast(ismSubStructure), includeGrids, includeMembersOn);
        }

        bool Api_5_0.IIsmStory.AddGrid(Api_5_0.IIsmGrid grid)
        {
            return this.AddGrid(SC.Cast(grid));
        }

        bool Api_5_0.IIsmStory.CopyShadowIdByName()
        {
            return this.CopyShadowIdByName();
        }

        IList<Api_5_0.IIsmGrid> Api_5_0.IIsmStory.Grids
        {
            get
            {
                return SC.Cast5(this.Grids);
            }
            set
            {
                this.Grids = SC.Cast(value);
            }
        }

        IList<Api_5_0.IIsmMember> Api_5_0.IIsmStory.MembersOn
        {
            get
            {
                return SC.Cast5(this.MembersOn);
            }
        }

        double? Api_5_0.IIsmStory.ReferenceElevation
        {
            get
            {
                return this.ReferenceElevation;
            }
            set
            {
                this.ReferenceElevation = value;
            }
        }

        bool Api_5_0.IIsmStory.RemoveGrid(Api_5_0.IIsmGrid grid)
        {
            return this.RemoveGrid(SC.Cast(grid));
        }

        /// <summary>
        /// As in the 4.0 version, the substructure is converted and the include flags are passed
        /// through as given.
        /// </summary>
        void Api_5_0.IIsmStory.AssignToSubStructure(Api_5_0.IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn)
        {
            this.AssignToSubStructure(SC.Cast(ismSubStructure), includeGrids, includeMembersOn);
        }
        #endregion
    }
}
