// The schedule linker (150) keys its EC property cache through the property pane's descriptors (PropertyValueUtility).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo ("Bentley.ScheduleLinker")]
