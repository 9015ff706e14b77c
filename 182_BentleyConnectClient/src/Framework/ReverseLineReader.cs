using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// The lines of a file or stream from the last to the first (the end of a log, the last version marker of a
    /// script). The text is read when enumerated; each enumeration opens the source again.
    /// </summary>
    public class ReverseLineReader : IEnumerable<string>
    {
        private readonly Func<Stream> m_streamSource;
        private readonly Encoding m_encoding;

        public ReverseLineReader(string path)
            : this(() => new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8)
        {
        }

        public ReverseLineReader(Func<Stream> streamSource, Encoding encoding)
        {
            m_streamSource = streamSource;
            m_encoding = encoding;
        }

        public IEnumerator<string> GetEnumerator()
        {
            var lines = new List<string>();
            using (var reader = new StreamReader(m_streamSource(), m_encoding))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }
            for (int i = lines.Count - 1; i >= 0; i--)
                yield return lines[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
