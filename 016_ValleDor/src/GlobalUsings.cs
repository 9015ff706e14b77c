// The wrapper's files were generated inside a namespace below Bentley.Structural.Ism.Api_7_0, where
// the API's own types (its enums above all) are found by name without a using; under the
// assembly's namespace ValleDor they are found through this one.
global using Bentley.Structural.Ism.Api_7_0;
