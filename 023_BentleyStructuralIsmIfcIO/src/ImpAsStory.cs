/*
 * Turns one IFC story entity into an ISM story and caches the outcome per IFC instance in the
 * session's Storeis map. FromIfcStory registers a result list there before running the import's
 * Execute, then copies the IsmStory objects from CreatedObjects into it. CreateObjects adds the
 * story to the ISM model and sets its reference elevation only for IfcBuildingStorey entities.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Bentley.Structural.Ism.ApiImp;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

#endregion

namespace Bentley.Structural.Ism.IfcIO
{
    // Import IFC story     --> ISM story
    //
    // created objects are:
    //     IsmStory

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class ImpAsStory : ImpAsIsmObject
    {
        #region Public methods

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public static IEnumerable<IsmStory> FromIfcStory(
            ImportSession /* !null */ session,
            IECInstance /* !null */ ifcStory
            )
        {
            List<IsmStory> result;
            if (!session.Storeis.TryGetValue(ifcStory, out result))
            {
                try
                {
                    // The list is stored before the import runs, so a request for the same entity
                    // made during Execute gets this list rather than starting a second import.
                    result = new List<IsmStory>();
                    session.Storeis.Add(ifcStory, result);

                    ImpAsStory import = new ImpAsStory(session, ifcStory);
                    import.Execute();

                    foreach (IsmObject ismObj in import.CreatedObjects)
                    {
                        IsmStory ismStory = ismObj as IsmStory;
                        if (ismStory != null)
                        {
                            result.Add(ismStory);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw; // always rethrow
                }
                catch (Exception ex)
                {
                    // Other failures are traced and logged against this entity, then swallowed, so
                    // the cached list stays empty or partly filled and is still returned.
                    Trace.WriteLine(ex.ToString());
                    session.AddLogMessage(
                        ifcStory, 
                        Resources.Log_ElementException, ex.Message);
                }
            }
            return result;
        }

        #endregion

        #region Private constructor

        private
        ImpAsStory(
            ImportSession /* !null */ session,
            IECInstance /* !null */ ifcEntity)
            : base(session, ifcEntity)
        { }

        #endregion

        protected override void CreateObjects()
        {
            string ismStoryId = GetID();

            IsmStory ismStory = Session.IsmModel.AddStory(ismStoryId);
            CreatedObjects.Add(ismStory);

            if (IfcSchema.isa(IfcEntity, "IfcBuildingStorey"))
            {
                // The IFC Elevation attribute is converted through the session's length units, and
                // other entity types get no reference elevation here.
                double elevationInRefCoords = 
                    Session.Units.Length(IfcEntity["Elevation"]);

                ismStory.ReferenceElevation = elevationInRefCoords;
            }
        }
    }
}
