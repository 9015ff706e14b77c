using System;
using System.Collections.Generic;
using System.Text;

namespace Bentley.ECObjects.Expressions
{
    /// <summary>
    /// Used by AsciiScanner to produce a stream of TokenCategories.
    /// </summary>
    internal class Lexer
    {
        TokenCategory m_currentToken = new TokenCategory();
        TokenCategory m_tokenModifier = new TokenCategory();
        StringBuilder m_tokenBuilder;
        string m_tokenString;
        int m_index;
        int m_maxIndex;
        string m_inputString;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="inputString">string containing sequence of tokenstrings.</param>
        internal Lexer (string inputString)
        {
            // add the null character as a terminator, so we will always have chars
            // in the queue. See GetString and GetIdentifier in particular.
            m_inputString = inputString + '\0';
            m_index = 0;
            m_tokenBuilder = new StringBuilder();
            m_tokenString = null;
            m_maxIndex = m_inputString.Length;
        }

        private char CurrentChar
        {
            // The last character appended to the token buffer; this is only valid after at least
            // one GetChar.
            get { return m_tokenBuilder[m_tokenBuilder.Length - 1]; }
        }

        /// <summary>
        /// Gets the next character in the input string and advances the index.
        /// </summary>
        /// <returns>character</returns>
        private char GetChar()
        {
            if (m_index >= m_maxIndex)
            {
                // Past the end, '\0' is returned and nothing is appended, so a PushBack after this
                // would remove a real character.
                return '\0';
            }

            char ch = this.m_inputString[m_index++];
            m_tokenBuilder.Append (ch);

            return ch;
        }

        /// <summary>
        /// Pushes back the input character index by one and removes it from the Token string. 
        /// </summary>
        private void PushBack()
        {
            // This undoes exactly one GetChar that appended a character; it must not follow a
            // GetChar that returned the '\0' past the end.
            m_index--;
            m_tokenBuilder.Length--;  // shorten by 1 char
        }

        /// <summary>
        /// Peeks at the next character in the input stream without advancing the index.
        /// </summary>
        /// <returns>character</returns>
        private char PeekChar()
        {
            if (m_index >= m_maxIndex)
            {
                return '\0';
            }

            return this.m_inputString[m_index];
        }

        /// <summary>
        /// Gets digits from the character stream. This routine does not recognize
        /// the special characters of floating constants (decimal point, exponent marker).
        /// </summary>
        /// <param name="tokenType">Token type - changes if an error is encountered</param>
        /// <param name="isOctal">Flag for parsing octal digits</param>
        /// <returns>last char that is not a digit</returns>
        private char GetDigits(ref TokenCategory tokenType, bool isOctal)
        {
            char ch;
            // The loop reads letters too, so it stops on the first letter after the digits, and
            // that letter becomes the returned char.
            while (Char.IsLetterOrDigit(ch = GetChar()))
            {
                char digit = Char.ToUpper(ch);

                if (!Char.IsDigit(digit))
                {
                    break;
                }

                // Digits 8 and 9 in a number with a leading zero mark it as bad octal, but
                // scanning goes on to the end of the digits.
                if (isOctal && ch > '7')
                {
                    tokenType = TokenCategory.BadOctalNumber;
                }
            } //end while
            
            return ch;
        }

        /// <summary>
        /// Check to see if the given char is a Hexadecimal digit. 
        /// </summary>
        /// <param name="ch">a single character</param>
        /// <returns>true is its hex, false otherwise</returns>
        private bool IsHexDigit(char ch)
        {
            if (Char.IsDigit (ch) || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F'))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Parses hexadecimal constants such as 0x0abcef. A trailing L is allowed but not needed.
        /// </summary>
        /// <param name="tokenType"></param>
        /// <returns>Last char that is not a hex digit</returns>
        private char GetHexConstant(ref TokenCategory tokenType)
        {
            GetChar ();  // skip the x character
            
            char ch;

            while (Char.IsLetterOrDigit(ch = GetChar()))
            {
                // A trailing 'L' ends the hex digits and is kept in the token text.
                if (ch == 'L' || ch == 'l') // a trailing 'L' is allowed but not needed so just eat it.   
                                       break;
                
                // Any other letter marks the number as bad hex, but it is still consumed.
                if (!IsHexDigit(ch))     // if we've got bad hexdigits mark an error and keep going
                    tokenType = TokenCategory.BadHexNumber;
            } //end while

            return ch;        
        }

        /// <summary>
        /// Scans and builds a numeric constant token. This switch
        /// falls into the string builder.   This appears to correctly parse
        /// integers, hex constants, and both forms of floating point numbers. 
        /// It also requires no leading zeroes for floating point constants
        /// and understands that .123 is valid number (equiv to 0.123)    
        /// It catches and flags bad floating point numbers of various forms.
        /// </summary>
        /// <returns>endOfStatement</returns>
        private TokenCategory GetNumericConstant()
        {
            TokenCategory tokenType = TokenCategory.IntegerConstant;
            bool leadingZero = false;

            // Assume we have a constant if it starts with a digit.
            // There are 6 different kinds of numeric constants.
            //
            //     123456     - integer
            //     0x12ab34   - hex constant
            //     0.1234     - floating point
            //     .1234      - floating point, no leading zeros needed
            //     0123       - octal
            //     123.456E-4 - floating point scientific notation
            //
            // We will catch and flag badly formed constants of all types.
            bool isFloatingPointNumber = false;
            bool isHexNumber = false;
            // The first character of the number, or '.' when ScanToken saw a dot followed by a
            // digit.
            char ch = CurrentChar;

            if (ch == '0')
            {
                char peek = PeekChar();

                if (peek == 'X' || peek == 'x')
                {
                    ch = GetHexConstant(ref tokenType);
                    isHexNumber = true;
                }
            }

            if (isHexNumber)
            {
                // the hex digits have already been consumed
            }
            else if (ch == '.')
            {
                isFloatingPointNumber = true;
                tokenType = TokenCategory.FloatConst;
                ch = GetDigits(ref tokenType, false);

                if (Char.ToUpper(ch) == 'E')
                {
                    // The sign is only peeked, and consumed only when it is present, so "1E" with
                    // nothing after it does not eat the next token.
                    ch = PeekChar();

                    // Get rid of optional signs
                    if (ch == '+' || ch == '-')
                        GetChar();

                    // But the exponent must still have digits.
                    if (!Char.IsDigit(PeekChar()))
                    {
                        tokenType = TokenCategory.BadFloatingPointNumber;
                    }
                    else
                    {
                        ch = GetDigits(ref tokenType, false);
                    }
                }
            }
            else
            {
                if (ch == '0')
                    leadingZero = true;

                ch = GetDigits(ref tokenType, leadingZero);

                if (ch == '.')
                {
                    tokenType = TokenCategory.FloatConst;
                    isFloatingPointNumber = true;
                    ch = GetDigits(ref tokenType, false);
                }

                if (ch == 'E' || ch == 'e')
                {
                    isFloatingPointNumber = true;
                    ch = PeekChar();

                    // Get rid of optional signs
                    if (ch == '+' || ch == '-')
                        GetChar();

                    // But the exponent must still have digits.
                    if (!Char.IsDigit(PeekChar()))
                    {
                        tokenType = TokenCategory.BadFloatingPointNumber;
                    }
                    else
                    {
                        ch = GetDigits(ref tokenType, false);
                    }
                }
            }

            if ((ch == 'L') || (ch == 'l'))
            {
                // Don't allow 'L' termination with floating point numbers.
                if (isFloatingPointNumber)
                {
                    tokenType = TokenCategory.BadFloatingPointNumber;
                }
                else
                {
                    // The 'L' suffix is removed from the token text of an integer, so "12L" gives
                    // "12".
                    m_tokenBuilder.Length--;
                }

                ch = GetChar();
            }

            if (Char.IsLetterOrDigit(ch))
            {
                // Blob all possible sequential letters in 
                // to a bogus constant.
                do
                {
                    ch = GetChar();
                }
                while (Char.IsLetterOrDigit(ch));

                // The character after the bogus letters is given back, and the PushBack below then
                // gives back one more, a letter of the bad token.
                PushBack();
                tokenType = TokenCategory.BadNumber;
            }

            // The last char read is the first one that is not part of the number, so it goes back
            // to the input.
            PushBack();

            return tokenType; // a numeric constant
        }

        /// <summary>
        /// Scans for the end of a string constant. Strings begin and end
        /// with double quote characters. Embedded strings are written as
        /// two consecutive double quote characters. The return format
        /// strips these off.
        /// </summary>
        /// <returns>stringConst</returns>
        private TokenCategory GetString()
        {
            // first I need to scan for the end of the string.           
            bool foundDoubleQuotes = false;

            while (true)
            {
                char ch = GetChar();

                if (foundDoubleQuotes)
                {
                    // A single quote followed by any other character ends the string, and that
                    // character is pushed back.
                    if (ch != '"')
                        break; // quit if it turns out we started reading something new

                    // if we fall through (found two consecutive quotes)
                    // continue but write in only one quote.
                    m_tokenBuilder.Length--; // write one quote
                    foundDoubleQuotes = false;
                }
                else if (ch == 0)
                {
                    throw new ECExpressionsException.ParsingException (ECObjects.GetLocalizedString("UnterminatedString"));
                }
                else
                {
                    foundDoubleQuotes = (ch == '"');
                }
            }

            PushBack();

            // now strip the quotes
            m_tokenBuilder.Remove(0, 1);
            m_tokenBuilder.Remove(m_tokenBuilder.Length - 1, 1);

            return TokenCategory.StringConst;
        }

        /// <summary>
        /// Scans and builds a valid identifier. This switch
        /// falls into the string builder. Returns a unique integer based on the
        /// operator token, returns Unrecognized if the routine falls through.
        /// </summary>
        /// <returns>Token Category.</returns>
        private TokenCategory GetIdentifier()
        {
            while (true)
            {
                // The next char is peeked and only taken if it belongs to the identifier, so no
                // push back is needed.
                char ch = PeekChar();
                if (char.IsLetterOrDigit(ch) || ch == '_')
                {
                    ch = GetChar();
                }
                else
                {
                    break;
                }
            }

            // see if this is a well-known operator identifier.
            string identifierString = TokenString;
            // The keywords are matched ignoring case, so "and", "AND" and "And" all give And.
            if (String.Compare("True", identifierString, true) == 0)
            {
                return TokenCategory.True;
            }
            if (String.Compare("False", identifierString, true) == 0)
            {
                return TokenCategory.False;
            }
            if (String.Compare("And", identifierString, true) == 0)
            {
                return TokenCategory.And;
            }
            if (String.Compare("AndAlso", identifierString, true) == 0)
            {
                return TokenCategory.AndAlso;
            }
            if (String.Compare("Or", identifierString, true) == 0)
            {
                return TokenCategory.Or;
            }
            if (String.Compare("OrElse", identifierString, true) == 0)
            {
                return TokenCategory.OrElse;
            }
            if (String.Compare("Mod", identifierString, true) == 0)
            {
                return TokenCategory.Mod;
            }
            if (String.Compare("Xor", identifierString, true) == 0)
            {
                return TokenCategory.Xor;
            }
            if (String.Compare("Not", identifierString, true) == 0)
            {
                return TokenCategory.Not;
            }
            if (String.Compare("Like", identifierString, true) == 0)
            {
                return TokenCategory.Like;
            }
            if (String.Compare("Is", identifierString, true) == 0)
            {
                return TokenCategory.Is;
            }
            if (String.Compare("IIf", identifierString, true) == 0)
            {
                return TokenCategory.IIf;
            }

            return TokenCategory.Ident;
        }

        /// <summary>
        /// Scans the next token from the input stream.
        /// If the end of the file has been reached the endOfStatement.
        /// unknown nodes are returned for unrecognized input.
        /// </summary>
        /// <returns>TokenCategory</returns>
        private TokenCategory ScanToken()
        {
            TokenCategory tokenType = TokenCategory.None;
            m_tokenString = null;
            m_tokenBuilder.Length = 0;
            char ch;

            // skip white space
            while (true)
            {
                ch = GetChar();

                if (!Char.IsWhiteSpace(ch))
                    break;

                // Whitespace is dropped from the token buffer, so the token text begins at its
                // first character.
                m_tokenBuilder.Length = 0;
            }

            switch(ch)
            {
                case '\0':
                {
                    return TokenCategory.None;
                }
                case '(':
                {
                    return TokenCategory.LParen;
                }
                case ')':
                {
                    return TokenCategory.RParen;
                }
                case '*':
                {
                    tokenType = TokenCategory.Star;
                    break;
                }
                case '%':
                    // Only "%<" is a token; a lone '%' is Unrecognized, with the next character
                    // pushed back.
                    if (( ch = GetChar()) == '<')
                        return TokenCategory.StartField;

                    PushBack();
                    return TokenCategory.Unrecognized;
                case '^':
                {
                    tokenType = TokenCategory.Exponentiation;
                    break;
                }
                case '[':
                {
                    return TokenCategory.LeftBracket;
                }
                case ']':
                {
                    return TokenCategory.RightBracket;
                }
                case '/':
                {
                    tokenType = TokenCategory.Slash;
                    break;
                }
                case ',':
                {
                    tokenType = TokenCategory.Comma;
                    break;
                }
                case '+':
                {
                    tokenType = TokenCategory.Plus;
                    break;
                }
                case '\\':
                {
                    tokenType = TokenCategory.IntegerDivide;
                    break;
                }
                case '-':
                {
                    tokenType = TokenCategory.Minus;
                    break;
                }
                case '&':
                {
                    return TokenCategory.Concatenate;
                }
                case '<':
                {
                    //more processing to determine exactly what we've got here.
                    ch = GetChar();

                    if (ch == '<')
                    {
                        tokenType = TokenCategory.ShiftLeft;
                    }
                    else if (ch == '=')
                    {
                        return TokenCategory.LessEqual;
                    }
                    else if (ch == '>')
                    {
                        return TokenCategory.NotEqual;
                    }
                    else
                    {
                        PushBack();
                        return TokenCategory.Less;
                    }    
                    // Only "<<" gets here, to check for a following '='.
                    break;
                }
                case '>':
                {
                    //more processing to determine exactly what we've got here.
                    ch = GetChar();

                    if (ch == '>')
                    {
                        ch = GetChar();

                        if (ch == '>')
                        {
                            // ">>>" is an unsigned right shift; with two chars only, the third one
                            // goes back.
                            tokenType = TokenCategory.UnsignedShiftRight;
                        }
                        else
                        {
                            PushBack();
                            tokenType = TokenCategory.ShiftRight;
                        }
                    }
                    else if (ch == '%')
                    {
                        return TokenCategory.EndField;
                    }
                    else if (ch == '=')
                    {
                        return TokenCategory.GreaterEqual;
                    }
                    else
                    {
                        PushBack();
                        return TokenCategory.Greater;
                    }    
                    break;
                }
                case '=':
                {
                    return TokenCategory.Equal;
                }
                case '.':
                {
                    // A dot directly followed by a digit starts a number such as .5; any other dot
                    // is the Dot token.
                    if (Char.IsDigit(PeekChar()))
                        return GetNumericConstant();

                    return TokenCategory.Dot;
                }
                case '"':
                {
                    return GetString();
                }
                default:
                {
                    // Determine the type of token.
                    if (Char.IsLetter(ch) || ch == '_')
                    {
                        tokenType = GetIdentifier();

                        if (tokenType != TokenCategory.None)
                            return tokenType;

                        return TokenCategory.Unrecognized;
                    }

                    if (Char.IsDigit(ch))
                    {
                        return GetNumericConstant();
                    }

                    return TokenCategory.Unrecognized;
                }
            }

            // Are they asking for a modification assignment?
            ch = GetChar();

            // An operator followed by '=' is returned as Equal, with the operator kept in
            // TokenModifier, for example "+=" gives Equal with Plus as modifier.
            if (ch == '=')
            {
                // TokenModifier is not reset for other tokens, so it only has meaning right after
                // an Equal produced here.
                m_tokenModifier = tokenType;
                tokenType = TokenCategory.Equal;
            }
            else
            {
                PushBack();
            }

            return tokenType;
        }

        /// <summary>
        /// Returns the entire string built so far which is also the current token.
        /// </summary>
        /// <returns>current token</returns>
        public override string
            ToString()
        {
            return m_tokenBuilder.ToString();
        }

        /// <summary>
        /// Advance the Scanner to the next token.
        /// </summary>
        internal void
            Advance()
        {
            m_currentToken = ScanToken();
        }

        internal TokenCategory
            TokenType
        {
            get { return m_currentToken; }
        }

        internal TokenCategory
            TokenModifier
        {
            get { return m_tokenModifier; }
        }

        internal string
            TokenString
        {
            get
            {
                // The token text is cached on first read and cleared by each new scan.
                if (m_tokenString == null)
                    m_tokenString = m_tokenBuilder.ToString();

                return m_tokenString;
            }
        }
    }
}
