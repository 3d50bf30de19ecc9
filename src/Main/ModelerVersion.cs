/*
 * Determines the version text the modeler reports and decides whether a project's version can be
 * opened. The text is VERSION, or a branch name plus "-DEV" read from the SVN working copy when
 * IsDevelopment holds, and the settings may replace it with an impersonated version. Versions are
 * compared as lists of small integers built by GetParts and ordered by CompareParts, with
 * pre-release suffixes ranked by CompareSuffixes. CheckProjectVersion accepts development-style
 * versions and legacy releases within a fixed range. It rejects projects that are too old, newer
 * than the modeler, or from another major version.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using System.Collections.Generic;
using SharpSvn;

namespace Zenranix.Modeler.Main
{
    public static class ModelerVersion
    {
        const string VERSION = "5.6.2";
        const string BUILD = "2631";
        const string LATEST_SUPPORTED_LEGACY_VERSION = "4.8.6";

        /// <summary>
        /// Built once on first use, so the working-copy lookup for development builds runs at most
        /// once per process.
        /// </summary>
        private static readonly Lazy<string> _versionText = new Lazy<string>(
            () =>
            {
                if (IsDevelopment)
                    return GetDevelopmentBranch() + "-DEV";
                return VERSION;
            });

        private static string GetDevelopmentBranch()
        {
            // Resolved against the current working directory, four levels up; that folder is
            // queried as the working-copy root.
            var rootFolder = Path.GetFullPath(@"..\..\..\..");
            SvnInfoEventArgs infoEventArgs;
            try
            {
                var client = new SvnClient();
                var target = SvnTarget.FromString(rootFolder);
                client.GetInfo(target, out infoEventArgs);
                // A checkout under a /branches/ path yields the last path segment as the branch
                // name. Any other checkout, or any failure, yields only the major number of the
                // assembly version, since ToString(1) keeps one component.
                if (!infoEventArgs.Uri.LocalPath.Contains("/branches/")) return GetBuildVersion().ToString(1);
                else return infoEventArgs.Uri.LocalPath.Split(new [] {'/'}, StringSplitOptions.RemoveEmptyEntries).Last();
            }
            catch
            {
                return GetBuildVersion().ToString(1);
            }
        }

        public static string GetVersionText()
        {
            // The impersonated version is used only when the core is initialized, experimental
            // features are on and the Impersonate setting is set; the checks are ordered so the
            // GUI instance and its settings are tested for null before use.
            if (ModelerCore.IsInitalized && ModelerGui.Instance != null && ModelerGui.Instance.IncludeExperimentalFeatures
                && ModelerGui.Instance.Settings != null && ModelerGui.Instance.Settings.Impersonate)
            {
                return ModelerGui.Instance.Settings.ImpersonateVersion;
            }
            return GetHardcodedVersionText();
        }

        public static string GetHardcodedVersionText()
        {
            return _versionText.Value;
        }

        public static bool IsDevelopment
        {
            // True only when VERSION equals the literal in upper case; in that case the version
            // text comes from GetDevelopmentBranch.
            get { return VERSION == "__version__".ToUpperInvariant(); }
        }

        public static Version GetVersion()
        {
            // Takes a leading run of two to four dot-separated numbers, e.g. "5.6.2" from
            // "5.6.2-rc1"; a text without such a prefix gives an empty match, and the assembly
            // version is used instead.
            var match = Regex.Match(GetVersionText(), @"^\d+(\.\d+){1,3}");
            if (!String.IsNullOrEmpty(match.Value))
            {
                return new Version(match.Value);
            }

            return GetBuildVersion();
        }

        public static string GetVersionSuffix()
        {
            return "";
        }

        public static string GetBuildText()
        {
            // Yields " (build 2631)" for the current constant; the result is empty only when BUILD
            // equals the upper-cased literal.
            if (BUILD == "__build__".ToUpperInvariant())
            {
                return "";
            }
            else
            {
                return " (build " + BUILD + ")";
            }
        }

        public static Version GetBuildVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }


        public static Result CheckProjectVersion(string projectVersion)
        {
            return CheckProjectVersion(projectVersion, GetVersionText(), LATEST_SUPPORTED_LEGACY_VERSION);
        }

        /// <summary>
        /// A project version with no readable leading number fails, e.g. "" or "x.1". Versions with
        /// one or two numeric parts, which IsDevelopmentVersion treats as development versions, are
        /// accepted without further checks. Three or more parts go through the release checks.
        /// </summary>
        public static Result CheckProjectVersion(string projectVersion, string modelerVersion, string latestSupportedLegacyVersion)
        {
            var projectVersion_parts = GetParts(projectVersion);
            if (projectVersion_parts.Count < 1)
            {
                return Result.Failure("its version '{0}' is not readable.", projectVersion);
            }

            if (projectVersion_parts.Count >= 3)
            {
                // release projects too new are not allowed

                return CheckReleaseVersions(modelerVersion, projectVersion, latestSupportedLegacyVersion);
            }

            return Result.Success();
        }

        /// <summary>
        /// A suffix's index here is its rank, so alpha &lt; beta &lt; rc &lt; no suffix.
        /// </summary>
        private static readonly string[] knownSuffixes =
            {
                "alpha", "beta", "rc", ""
            };

        /// <summary>
        /// A project in the legacy range, from the latest legacy major with .0.0 up to
        /// latestSupportedLegacyVersion, is accepted. A project below that range must first be
        /// opened in a legacy version. One newer than the modeler, or equal with a later suffix, is
        /// rejected, and one from another major version is rejected. Example with legacy "4.8.6"
        /// and modeler "5.6.2": "4.2.0" passes, "3.9.1" must be upgraded first, "5.7.0" is too new,
        /// and "4.9.0" is incompatible.
        /// </summary>
        private static Result CheckReleaseVersions(string modelerVersion, string projectVersion, string latestSupportedLegacyVersion)
        {
            var modelerVersion_parts = GetParts(modelerVersion);
            // Short modeler versions are padded with 100, above any part GetParts keeps, so e.g.
            // modeler "6.1" becomes [6, 1, 100] and no 6.1.x project counts as newer.
            while (modelerVersion_parts.Count < 3)
                modelerVersion_parts.Add(100);

            var projectVersion_parts = GetParts(projectVersion);
            var latestSupportedLegacyVersion_parts = GetParts(latestSupportedLegacyVersion);
            var supportedLegacyVersionBase_parts = GetParts(latestSupportedLegacyVersion_parts[0] + ".0.0");
            var projectRelease_parts = projectVersion_parts.Take(3).ToList();

            if (CompareParts(projectRelease_parts, supportedLegacyVersionBase_parts) >= 0 &&
                CompareParts(projectRelease_parts, latestSupportedLegacyVersion_parts) <= 0)
            {
                return Result.Success();
            }

            var latestSupportedLegacyVersion_parts2 = GetParts(latestSupportedLegacyVersion);
            if (CompareParts(projectVersion_parts, latestSupportedLegacyVersion_parts2) < 0)
            {
                return Result.Failure(
                    "it was created with version {0} of the Modeler. Please open it in any version in the range from {1} to {2} of the Modeler first.",
                    projectVersion, latestSupportedLegacyVersion_parts[0] + ".0.0", latestSupportedLegacyVersion);
            }

            var howNew = CompareParts(projectVersion_parts, modelerVersion_parts);
            var suffixComparison = CompareSuffixes(projectVersion, modelerVersion);
            // Suffixes matter only when the numeric parts are equal. For example, project
            // "5.6.2-rc1" against modeler "5.6.2-beta2" gives howNew 0 and an rc rank above beta,
            // so it is rejected as newer.
            if(howNew > 0  || (howNew ==0 && suffixComparison > 0))
            {
                return Result.Failure("it was created with a newer version of the modeler ({0}).", projectVersion);
            }

            var projectIsMaditoBased = projectVersion_parts[0] != modelerVersion_parts[0];
            if (projectIsMaditoBased)
            {
                return Result.Failure(
                    "it was created with version {0} of the Modeler, which is incompatible with this version of the Modeler.",
                    projectVersion);
            }

            return Result.Success();
        }

        /// <summary>
        /// Compares the suffix ranks first and the trailing numbers second, so "beta10" ranks above
        /// "beta9" and any "rc" above any "beta".
        /// </summary>
        private static int CompareSuffixes(string projectVersion, string modelerVersion)
        {
            var projectSuffix = GetVersionSuffix(projectVersion);
            var modelerSuffix = GetVersionSuffix(modelerVersion);

            int suffix1, number1, suffix2, number2;
            GetSuffixVersion(projectSuffix, out suffix1, out number1);
            GetSuffixVersion(modelerSuffix, out suffix2, out number2);

            var c1 = suffix1.CompareTo(suffix2);
            if (c1 != 0)
                return c1;

            return number1.CompareTo(number2);
        }

        /// <summary>
        /// Finds the first known suffix that the text starts with and whose remainder is empty or
        /// an integer. Example: "rc2" gives index 2 and number 2, and the empty suffix of a plain
        /// release matches only the last entry, giving index 3 and number 0. A text matching none,
        /// such as "preview", ends with index 4 and ranks above all known suffixes.
        /// </summary>
        private static void GetSuffixVersion(string suffix, out int knownSuffixIndex, out int number)
        {
            knownSuffixIndex = 0;
            number = 0;
            while (knownSuffixIndex < knownSuffixes.Length)
            {
                if (suffix.StartsWith(knownSuffixes[knownSuffixIndex]))
                {
                    var numberPart = suffix.Substring(knownSuffixes[knownSuffixIndex].Length);
                    if (numberPart == "" || int.TryParse(numberPart, out number))
                        break;
                }
                knownSuffixIndex++;
            }
        }

        private static string GetVersionSuffix(string projectVersion)
        {
            // The suffix is made of the parts after the first '-', joined by Separated with "-",
            // e.g. "5.6.2-beta3" gives "beta3"; a version without '-' gives an empty suffix.
            return projectVersion.Split('-').ToList().Skip(1).Separated("-");
        }

        /// <summary>
        /// Splits on '.' and '-' and keeps the leading integers, stopping at the first part that is
        /// not an integer or is 100 or more. Example: "5.6.2-beta3" gives [5, 6, 2] and "1.200.3"
        /// gives [1].
        /// </summary>
        public static List<int> GetParts(string versionString)
        {
            string[] parts = versionString.Split('.', '-');
            List<int> intParts = new List<int>();
            int partAsInt;
            foreach (string part in parts)
            {
                if (!int.TryParse(part, out partAsInt))
                {
                    break;
                }
                if(partAsInt >= 100)
                    break;
                intParts.Add(partAsInt);
            }
            return intParts;
        }

        /// <summary>
        /// Compares element by element; when one list is a prefix of the other, the shorter list is
        /// smaller, e.g. [4, 8] &lt; [4, 8, 6], and equal lists give 0. The result is always -1, 0
        /// or 1.
        /// </summary>
        public static int CompareParts(List<int> parts1, List<int> parts2)
        {
            for (int i = 0;; ++i)
            {
                if (parts1.Count == i)
                {
                    if (parts2.Count != i)
// ReSharper disable once RedundantJumpStatement
                        return -1;
                    break;
                }
                if (parts2.Count == i)
                    return 1;
                int diff = parts1[i] - parts2[i];
                if (diff != 0)
                {
                    if (diff >= 0)
                        return 1;
                    return -1;
                }
            }
            return 0;
        }

        public static bool IsDevelopmentVersion(string versionString)
        {
            // Two or fewer numeric parts count as a development version, e.g. "5.6", or a branch
            // text with no leading number, which gives zero parts.
            return GetParts(versionString).Count <= 2;
        }

        public static bool IsDevelopmentVersion()
        {
            return IsDevelopmentVersion(GetVersionText());
        }

        public static string GetDisplayVersion()
        {
            // GetVersionSuffix() adds an empty string, so the display text is the version text
            // followed by the build text.
            return GetVersionText() + GetVersionSuffix() + GetBuildText();
        }
    }
}
