/*
 * Converts between full identifier strings and their separate parts for the data designer. The
 * quote and separator strings come from the site's IVsDataSourceInformation service. FormatPart
 * turns one part into text, quoting any non-empty part when quotes are requested and doubling
 * quote characters inside it. UnformatPart undoes this by trimming, removing the outer quotes and
 * collapsing doubled quotes. SplitIntoParts cuts a whole identifier at separators found outside
 * quotes, then right-aligns the pieces in an array sized by the type's identifier part count.
 */
namespace Renbevia.Net.DDEX
{
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using Renbevia.DotNetDSI;

    /// <summary>
    /// Provides a DataObjectIdentifierConverter for the Renbevia provider.
    /// </summary>
    class RenbeviaDataObjectIdentifierConverter : AdoDotNetObjectIdentifierConverter
    {
        #region Methods

        protected override string FormatPart(string typeName, object identifierPart, DataObjectIdentifierFormat format)
        {
            // A null or DBNull part formats as null, not as an empty string.
            if ((null == identifierPart) || (identifierPart is System.DBNull))
            {
                return null;
            }
            string result = identifierPart.ToString();
            // Quoting happens only when the WithQuotes flag is set. Because RequiresQuoting
            // accepts any non-empty text, every such part gets quoted: with the quote string " for
            // both sides, a"b becomes "a""b".
            if ((0 != (format & DataObjectIdentifierFormat.WithQuotes)) && (this.RequiresQuoting(result)))
            {
                IVsDataSourceInformation dsi = this.Site.GetService(typeof(IVsDataSourceInformation)) as IVsDataSourceInformation;
                string leftQuote = (dsi["IdentifierOpenQuote"] as string);
                string rightQuote = (dsi["IdentifierCloseQuote"] as string);
                result = result.Replace(leftQuote, leftQuote + leftQuote);
                // The close quote is doubled separately only when it differs from the open quote,
                // so identical quotes are not doubled twice.
                if (leftQuote != rightQuote)
                {
                    result = result.Replace(rightQuote, rightQuote + rightQuote);
                }
                result = leftQuote + result + rightQuote;
            }
            
            return result;
        }

        protected override bool RequiresQuoting(string identifierPart)
        {
            if (string.IsNullOrEmpty(identifierPart))
            {
                return false;
            }
            return true;
        }
        
        protected override string[] SplitIntoParts(string typeName, string identifier)
        {
            // typeName must not be null and must name a type in the support model, otherwise an
            // ArgumentException is thrown before any parsing.
            Utilities.NullCheck("typeName", typeName);

            IVsDataSourceInformation dsi = this.Site.GetService(typeof(IVsDataSourceInformation)) as IVsDataSourceInformation;
            string leftQuote = (dsi["IdentifierOpenQuote"] as string);
            string rightQuote = (dsi["IdentifierCloseQuote"] as string);
            string separator = dsi["CatalogSeparator"] as string;

            IVsDataObjectSupportModel support = this.Site.GetService(typeof(IVsDataObjectSupportModel)) as IVsDataObjectSupportModel;

            IVsDataObjectType type = null;
            if (!support.Types.TryGetValue(typeName, out type))
            {
                throw new System.ArgumentException();
            }
            List<string> result = new List<string>();

            bool quoted = false;
            int startIndex;
            int index;
            if (identifier != null)
            {
                quoted = false;
                startIndex = 0;
                index = 0;
                // Each character is compared with the whole quote or separator string, so only
                // one-character quotes and separators can match. A separator seen while quoted
                // does not split.
                while (index < identifier.Length)
                {
                    if (quoted && rightQuote.Equals(identifier[index].ToString()))
                    {
                        // Inside quotes, a doubled close quote is an escaped quote: the second
                        // character is skipped and the scan stays quoted.
                        if ((index < identifier.Length - 1) && rightQuote.Equals(identifier[index + 1].ToString()))
                        {
                            index++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else if (!quoted)
                    {
                        if (leftQuote.Equals(identifier[index].ToString()))
                        {
                            quoted = true;
                        }
                        else if (separator.Equals(identifier[index].ToString()))
                        {
                            // Pieces keep their quotes and doubled quotes; UnformatPart strips
                            // them later.
                            result.Add(identifier.Substring(startIndex, index - startIndex));
                            startIndex = index + 1;
                        }
                    }
                    index++;
                }

                // The last piece is added only for non-empty input. For example, a.b with
                // separator . gives [a, b], while an empty or null identifier gives no pieces.
                if (0 != identifier.Length)
                {
                    result.Add(identifier.Substring(startIndex));
                }
            }
            string[] resultValues = new string[type.Identifier.Count];
            // Pieces fill the array from its end. With three identifier parts and one piece t, the
            // result is [null, null, t], so missing leading parts stay null. More pieces than
            // slots makes the start index negative, and CopyTo throws.
            result.ToArray().CopyTo(resultValues, (resultValues.Length - result.Count));
            return resultValues;
        }

        protected override object UnformatPart(string typeName, string identifierPart)
        {
            if (identifierPart == null)
            {
                return null;
            }
            // Whitespace is trimmed before quote detection, so a quoted part with surrounding
            // spaces is still recognized.
            string result = identifierPart.Trim();

            IVsDataSourceInformation dsi = this.Site.GetService(typeof(IVsDataSourceInformation)) as IVsDataSourceInformation;
            string leftQuote = (dsi["IdentifierOpenQuote"] as string);
            string rightQuote = (dsi["IdentifierCloseQuote"] as string);
            
            if (result.StartsWith(leftQuote, System.StringComparison.Ordinal))
            {
                // Text that opens with a quote must also close with one, otherwise a
                // FormatException is thrown.
                if (!result.EndsWith(rightQuote, System.StringComparison.Ordinal))
                {
                    throw new System.FormatException();
                }
                // One character is cut from each end, which fits one-character quotes. For
                // example, "a""b" becomes a""b and then a"b.
                result = result.Substring(1, result.Length - 2);
                result = result.Replace(leftQuote + leftQuote, leftQuote);
                if (leftQuote != rightQuote)
                {
                    result = result.Replace(rightQuote + rightQuote, rightQuote);
                }
            }
            
            return result;
        }
        #endregion // Methods
    }
}
