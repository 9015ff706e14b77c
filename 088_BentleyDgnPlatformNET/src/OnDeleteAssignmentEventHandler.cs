/*
 * Delete-assignment callback that receives the material table and the affected assignment.
 */
namespace Bentley.DgnPlatformNET
{
    public delegate void OnDeleteAssignmentEventHandler(MaterialTable table, MaterialAssignment assignment);
}
