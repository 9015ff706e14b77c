// The named group that the add-in's named-group callback is handed is a type of the host's C API.
global using NamedGroup = Bentley.Ustn.UstnNativeModule.NamedGroup;
