/*
 * Pulls the hand-kept parts out of a Java source file: import lines and the lines between the
 * BEGIN/END USER CODE and BEGIN/END EXTRA CODE markers. FromFile scans with two flags tracking
 * which block it is in. Create builds the same shape from given imports and user code, leaving
 * extra code empty. All three lists are exposed only as read-only views.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.JavaActions
{
    public class ManualCode
    {
        private readonly List<string> imports;
        private readonly List<string> userCode;
        private readonly List<string> extraCode;

        /// <summary>
        /// Private so instances come only from FromFile or Create, with all three lists non-null.
        /// </summary>
        private ManualCode()
        {
            imports = new List<string>();
            userCode = new List<string>();
            extraCode = new List<string>();
        }

        public ReadOnlyList<string> Imports
        {
            get { return imports.ReadOnly(); }
        }

        public ReadOnlyList<string> UserCode
        {
            get { return userCode.ReadOnly(); }
        }

        public ReadOnlyList<string> ExtraCode
        {
            get { return extraCode.ReadOnly(); }
        }

        public static ManualCode FromFile(string fileName)
        {
            var result = new ManualCode();
            // A missing file yields an empty result rather than an error.
            if (!File.Exists(fileName))
                return result;

            var userCode = false;
            var extraCode = false;
            foreach (var line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                // Checked before the block logic and on the untrimmed line, so indented imports
                // are not collected, and an import line inside a user block lands in both imports
                // and user code.
                if (line.StartsWith("import"))
                    result.imports.Add(line);

                if (userCode)
                {
                    // Marker lines themselves are never stored; BEGIN markers are only seen
                    // outside both blocks, so a BEGIN EXTRA CODE line inside a user block is kept
                    // as user code.
                    if (line.Trim().StartsWith("// END USER CODE"))
                        userCode = false;
                    else
                        result.userCode.Add(line);
                }
                else if (extraCode)
                {
                    if (line.Trim().StartsWith("// END EXTRA CODE"))
                        extraCode = false;
                    else
                        result.extraCode.Add(line);
                }
                else if (line.Trim().StartsWith("// BEGIN USER CODE"))
                    userCode = true;
                else if (line.Trim().StartsWith("// BEGIN EXTRA CODE"))
                    extraCode = true;
            }
            // If an END marker never comes, every line after its BEGIN marker stays in that block.
            return result;
        }

        public static ManualCode Create(IEnumerable<string> imports, IEnumerable<string> userCode)
        {
            var result = new ManualCode();
            result.imports.AddRange(imports);
            result.userCode.AddRange(userCode);
            return result;
        }
    }
}
