/*
 * Classifies field data into ten kinds numbered 1 to 10; zero, the enum's default, names none of
 * them.
 */
namespace Bentley.EC.Controls {
    using System;

    public enum FieldDataType {
        Integer = 1,
        Real = 2,
        Text = 3,
        LongText = 4,
        DateTime = 5,
        Boolean = 6,
        LongBinary = 7,
        Referenced = 8,
        Collection = 9,
        Enumerated = 10,
    }
}
