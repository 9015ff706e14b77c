using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ActivationWizard.Tests")]
