/*
 * Turns one IFC element assembly into an ISM substructure and caches the outcome per IFC instance
 * in the session's SubStructures map. FromIfcElementAssembly stores an empty result list in that
 * map before running the import's Execute, then keeps only the IsmSubStructure objects from
 * CreatedObjects. CreateObjects adds one substructure with an ID from GetID and sets no other
 * properties.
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
    // Import IFC ElementAssembly     --> ISM subStructure
    //
    // created objects are:
    //     IsmSubStructure

    internal class ImpAsSubstructure : ImpAsIsmObject
    {
        #region Public methods

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public static IEnumerable<IsmSubStructure> FromIfcElementAssembly(
            ImportSession /* !null */ session,
            IECInstance /* !null */ ifcAssembly
            )
        {
            List<IsmSubStructure> result;
            // A cached entry is returned without re-importing, even if an earlier attempt threw
            // and left the list empty.
            if (!session.SubStructures.TryGetValue(ifcAssembly, out result))
            {
                try
                {
                    result = new List<IsmSubStructure>();
                    // Registering the list first means a repeat request for this assembly made
                    // while Execute runs receives this same list and starts no second import.
                    session.SubStructures.Add(ifcAssembly, result);

                    ImpAsSubstructure import = new ImpAsSubstructure(session, ifcAssembly);
                    import.Execute();

                    foreach (IsmObject ismObj in import.CreatedObjects)
                    {
                        IsmSubStructure ismSub = ismObj as IsmSubStructure;
                        if (ismSub != null)
                        {
                            result.Add(ismSub);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation escapes to the caller, while any other exception is traced,
                    // logged against the assembly and swallowed, so the caller still gets the
                    // cached list.
                    throw; // always rethrow
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                    session.AddLogMessage(
                        ifcAssembly, 
                        Resources.Log_ElementException, ex.Message);
                }
            }
            return result;
        }

        #endregion

        #region Private constructor

        private
        ImpAsSubstructure(
            ImportSession /* !null */ session,
            IECInstance /* !null */ ifcEntity)
            : base(session, ifcEntity)
        { }

        #endregion

        protected override void CreateObjects()
        {
            string ismSubId = GetID();
            IsmSubStructure ismSub = Session.IsmModel.AddSubStructure(ismSubId);
            CreatedObjects.Add(ismSub);
        }
    }
}
