/*
 * Uses reflection to convert marked DateTime and DateTime? properties of an entity to UTC, in
 * place. Unmarked properties are skipped.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Bentley.Licensing.Database
    {
    /// <summary>
    /// This attribute is used to decorate a DateTime property with the UTC quality and ensure that a
    /// non-qualified DateTime gets treated correctly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DateTimeUtcAttribute : Attribute
        {
        public static void Apply(object entity)
            {
            if (entity == null)
                return;

            var dateTimeUtcProperties = entity.GetType().GetProperties().Where(x => x.PropertyType == typeof(DateTime) || x.PropertyType == typeof(DateTime?));
            foreach (var prop in dateTimeUtcProperties)
                {
                var attr = prop.GetCustomAttribute<DateTimeUtcAttribute>();
                if (attr != null)
                    {
                    // Casting to DateTime? lets both property types share one null check.
                    var value = (prop.PropertyType == typeof(DateTime?)) ? (DateTime?)prop.GetValue(entity) : (DateTime)prop.GetValue(entity);
                    // Null values and the MinValue/MaxValue sentinels are left unchanged.
                    if (value.HasValue && (value != DateTime.MinValue) && (value != DateTime.MaxValue))
                        {
                        // ToUniversalTime treats an Unspecified kind as local time and leaves a
                        // Utc kind unchanged, so calling Apply again does not shift values twice.
                        prop.SetValue(entity, value.Value.ToUniversalTime());
                        }
                    }
                }
            }
        }
    }
