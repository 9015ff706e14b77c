/*
 * Describes a labeled, named field: its data type, category, default value, extra edit commands
 * and notes.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface IFieldDefinition : ILabeled, INamable {
        #region Properties

        FieldDataType FieldDataType { get; }

        string Category { get; }

        Object DefaultValue { get; }

        CommandItemCollection ExtraEditCommands { get; }

        string Notes { get; }
        #endregion
    }
}
