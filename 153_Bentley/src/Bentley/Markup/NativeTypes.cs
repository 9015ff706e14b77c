// The add-in's own native (C++) records that its decompiled Module1 reaches only through pointers.
namespace Bentley.Markup
{
	internal struct MarkupTxn { }
	internal struct PlaceFieldTool { }
	internal struct TemplateTransformInfo { }
	internal struct UpdateSequenceItem { }
	internal struct MarkupCallbackData { }

	/// <summary>The outcome of creating a markup, as ReportMarkupCreationStatus tells it to the user.</summary>
	internal enum MarkupCreationStatus { Success, NotValidName, ViewNotUnique, FileReadOnly, FileOverlay, ModelNotUnique, DuplicateModelNameFound, NoSchemaFile }
}

namespace Bentley.Ustn
{
	// The host's view port, named by the add-in's tool callbacks through a pointer only (kept here: the clash-detection
	// stand-in already declares a global Viewport that a shared one would shadow).
	internal struct Viewport { }
}
