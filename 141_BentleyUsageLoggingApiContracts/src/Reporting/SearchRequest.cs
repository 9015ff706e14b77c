/*
 * Holds the paging, filtering and ordering options for a search. It is built either from explicit
 * values or from query-string pairs using the keys $top, $skip and $orderby. The query-string
 * constructor accepts top and skip only as non-negative integers and splits orderby on commas.
 * Filter and ActualTop are left for callers to assign afterward.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    public class SearchRequest
    {
        public Guid RequestId { get; private set; }

        public int? ClientTop { get; private set; }

        /// <summary>
        /// Neither constructor sets ActualTop, so it stays 0 until assigned.
        /// </summary>
        public int ActualTop { get; set; }

        public int? Skip { get; private set; }

        public string Filter { get; set; }

        public IList<string> OrderBy { get; set; }

        public SearchRequest(Guid requestId, int? top = null, int? skip = null, IEnumerable<string> orderBy = null)
        {
            this.RequestId = requestId;
            this.ClientTop = top;
            this.Skip = skip;
            // A null orderBy leaves OrderBy null; otherwise the sequence is copied into a new
            // list.
            this.OrderBy = orderBy?.ToList();
        }

        public SearchRequest(Guid requestId, IEnumerable<KeyValuePair<string, string>> queryString)
        {
            this.RequestId = requestId;

            // Only the first occurrence of each key counts, keys are compared case-sensitively,
            // and the value is trimmed.
            string top = queryString.Where(p => p.Key == "$top").Select(p => p.Value.Trim()).FirstOrDefault();
            string skip = queryString.Where(p => p.Key == "$skip").Select(p => p.Value.Trim()).FirstOrDefault();
            string orderBy = queryString.Where(p => p.Key == "$orderby").Select(p => p.Value.Trim()).FirstOrDefault();

            if (null != top)
            {
                int intTop;
                if (!int.TryParse(top, out intTop))
                {
                    throw new FormatException($"Value of $top query parameter {top} cannot be converted to an integer.");
                }

                // Zero passes this check, so $top=0 gives a ClientTop of 0, which is distinct from
                // the null left when the key is absent.
                if (intTop < 0)
                {
                    throw new FormatException("Negative values for $top are not allowed.");
                }

                this.ClientTop = intTop;
            }

            if (null != skip)
            {
                int intSkip;
                if (!int.TryParse(skip, out intSkip))
                {
                    throw new FormatException($"Value of $skip query parameter {skip} cannot be converted to an integer.");
                }

                if (intSkip < 0)
                {
                    throw new FormatException("Negative values for $skip are not allowed.");
                }

                this.Skip = intSkip;
            }

            if (orderBy != null)
            {
                // For example, "name, date desc" becomes ["name", "date desc"]; an empty piece
                // from a trailing comma is kept.
                this.OrderBy = orderBy.Split(',').Select(s => s.Trim()).ToList();
            }
        }
    }
}
