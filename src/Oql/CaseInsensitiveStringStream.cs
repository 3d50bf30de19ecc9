/*
 * An ANTLR string stream whose lookahead returns upper-cased characters, so the lexer's decisions
 * ignore case. Only LA is overridden; the stored characters keep their original case.
 */
using System;
using Antlr.Runtime;

namespace Zenranix.Modeler.Oql
{
    public class CaseInsensitiveStringStream : ANTLRStringStream
    {
        public CaseInsensitiveStringStream() : base()
        {

        }

        public CaseInsensitiveStringStream(string input) : base(input)
        {
        }

        public CaseInsensitiveStringStream(char[] data, int numberOfActualCharsInArray) : base(data, numberOfActualCharsInArray)
        {
        }

        public override int LA(int i)
        {
            if (i == 0) return 0; // undefined
            if (i < 0)
            {
                // Negative offsets look behind. LA(-1) becomes i = 0, which reads data[p - 1], the
                // character just consumed.
                i++; // e.g,. translate LA(-1) to use offset i=0; then data[p+0-1]
            }

            // Reading past the end of the input yields -1, the end-of-input value that ANTLR
            // lexers expect.
            if ((p + i - 1) >= n) return -1;
            return char.ToUpperInvariant(data[p + i - 1]);
        }
    }
}
