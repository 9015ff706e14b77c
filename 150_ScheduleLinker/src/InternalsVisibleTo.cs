// The tests reach the add-in's internal classes (its dialog, linker and Module1) as the add-in's own code does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Bentley.ScheduleLinker.Tests")]
