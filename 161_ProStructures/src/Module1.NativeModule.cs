// Module1's calls into the CAD host's natives reach the host stand-in's module (stubs/Bentley.Ustn).
internal partial class Module1 : Bentley.Ustn.ProStructuresNativeModule
{
}
