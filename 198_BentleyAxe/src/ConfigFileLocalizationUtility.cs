/*
 * Expands resource tokens in configuration strings: a supplied Regex finds tokens, and the first
 * capture group of each match is looked up through the parent editor's GetExternalString. A
 * separate GetExternalString here raises an optional delegate that may convert a value, and a flag
 * blocks reentrant expansion.
 */
using System;
using System.Text.RegularExpressions;

namespace Bentley.Axe
{
	public class ConfigFileLocalizationUtility
	{
		/// <summary>
		/// A null parser makes every GetExpandedString call return its input unchanged.
		/// </summary>
		public ConfigFileLocalizationUtility(IEditor parentEditor, Regex parser)
		{
			m_parentEditor = parentEditor;
			m_regexParser = parser;
		}

		public string GetExpandedString(string input)
		{
			string ret = ReplaceResourceStrings (input, m_regexParser);
			return ret;
		}

        public string GetExternalString(string input)
        {
            // With no delegate, or when Handled stays false, the input comes back as is; a handled
            // ConvertedValue is returned even if null.
            if (m_delegate != null)
            {
                LoadExternalStringEventArgs eventArgs = new LoadExternalStringEventArgs(input);
                m_delegate(eventArgs);
                if (eventArgs.Handled)
                    return eventArgs.ConvertedValue;
            }
            return input;
        }

        private bool m_handlingEvent;

        /// <summary>
        /// Gets/Sets the Event methods assigned to this editor.
        /// </summary>
        public LoadExternalStringDelegate EventDelegate { get { return m_delegate; } set { m_delegate = value; } }
        private LoadExternalStringDelegate m_delegate;
        public delegate void LoadExternalStringDelegate(LoadExternalStringEventArgs eventArgs);

		public virtual string ReplaceResourceStrings(string input, Regex stringReplTokens)
		{
			// A nested call on this instance during a replacement gets its input back, which stops
			// lookups from recursing.
			if (m_replacingStrings)
				return input;
			
			if (stringReplTokens == null)
				return input;

			string ret = null;

			// Any exception from the regex or a lookup yields the original input, and finally
			// clears the flag so later calls still run.
			try
			{
				m_replacingStrings = true;
				ret = stringReplTokens.Replace(input, new MatchEvaluator(ReplaceResourceString));
			} 
			catch 
			{
				return input;
			}
			finally
			{
				m_replacingStrings = false;
			}

			return ret;
		}

		/// <summary>
		/// Match evaluator for resource tokens in the configuration file
		/// </summary>
		private string ReplaceResourceString(Match match)
		{
			// A pattern with no capture group gives no key, so the match stays as written.
			if (match.Groups.Count < 2)
				return match.Value;

			string key = match.Groups[1].Value;
			string externalString = m_parentEditor.GetExternalString(key);

			// A null, empty or unchanged lookup keeps the whole token; a key resolving to itself
			// stays wrapped rather than collapsing to the bare key.
			if (externalString == null || externalString.Length == 0 || externalString == key)
				return match.Groups[0].Value;

			return externalString;
		}

		IEditor m_parentEditor;
		Regex m_regexParser;

		private bool m_replacingStrings;
	}
}
