/*
 * Maps DateTime values for Dapper, writing them unchanged and reading them back as UTC-kind
 * values.
 */
using System;
using System.Data;
using Dapper;

namespace Bentley.Licensing.Database
{
    public class DateTimeHandler : SqlMapper.TypeHandler<DateTime>
    {
        public override void SetValue(IDbDataParameter parameter, DateTime value) { parameter.Value = value; }

        public override DateTime Parse(object value)
        {
            DateTime dtUnSpecKind = (DateTime)value;
            // ToUniversalTime treats Unspecified values as local time; the min and max sentinels
            // skip conversion and are only relabelled Utc.
            if (dtUnSpecKind != DateTime.MinValue && dtUnSpecKind != DateTime.MaxValue)
                dtUnSpecKind = dtUnSpecKind.ToUniversalTime();
            return DateTime.SpecifyKind(dtUnSpecKind, DateTimeKind.Utc);
        }
    }
}
