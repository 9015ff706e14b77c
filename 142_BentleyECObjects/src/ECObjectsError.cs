namespace Bentley.ECObjects
    {
    /// <summary>
    /// Keys of the localized error messages (LocalizableStrings) that <see cref="ECObjectsException"/> builds
    /// its messages from.
    /// </summary>
    internal static class ECObjectsError
        {
        internal const string CantBeNullExceptionMessage = "CantBeNullExceptionMessage";
        internal const string InvalidRelationshipConstraintInstance = "InvalidRelationshipConstraintInstance";
        internal const string RelationshipConstraintInstanceMissingID = "RelationshipConstraintInstanceMissingID";
        internal const string RelationshipDerivationError = "RelationshipDerivationError";
        }
    }
