// Part of the stand-in for SharpSvn written for this project: runs the Subversion command-line client (svn,
// svnmucc) and collects what it reports. Not a SharpSvn type.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SharpSvn
{
    /// <summary>
    /// The outcome of one run of svn or svnmucc.
    /// </summary>
    internal class SvnRun
    {
        public int ExitCode { get; set; }

        /// <summary>
        /// Standard output, unless it went to a stream.
        /// </summary>
        public string Output { get; set; }

        /// <summary>
        /// The error and warning lines ("svn: E155007: ...", "svn: warning: W155010: ..."): code and message.
        /// </summary>
        public List<KeyValuePair<int, string>> Errors { get; set; }

        public string ErrorText { get; set; }

        public bool HasCode(int code)
        {
            return Errors.Any(e => e.Key == code);
        }

        public SvnException ToException()
        {
            if (Errors.Count > 0)
                return SvnException.FromErrors(Errors);
            return new SvnException("The Subversion client failed (exit code " + ExitCode + ")." + Environment.NewLine + ErrorText, 0);
        }
    }

    internal static class SvnCommandLine
    {
        private static readonly Regex ErrorLine = new Regex(@"^\S+: (?:warning: )?[EW](\d+): (.*)$");

        /// <summary>
        /// The folder the client runs in. svn shows paths under its current folder relative to it and others in
        /// full; this empty folder holds no working copy, so every path it shows is a full one. (svn 1.14 also
        /// fails an assertion when it updates the folder it runs in.)
        /// </summary>
        private static readonly Lazy<string> WorkingDirectory = new Lazy<string>(() =>
        {
            var dir = Path.Combine(Path.GetTempPath(), "svn-client-" + Environment.UserName);
            Directory.CreateDirectory(dir);
            return dir;
        });

        /// <summary>
        /// Turns a path that the client printed into a full path.
        /// </summary>
        public static string FullPathOf(string shownPath)
        {
            return Path.GetFullPath(Path.Combine(WorkingDirectory.Value, shownPath));
        }

        /// <summary>
        /// Runs the program with the arguments and waits for it. Each line of standard output goes to onLine as it
        /// comes, or the whole output goes to the stream when one is given. The input, if any, is written to its
        /// standard input.
        /// </summary>
        public static SvnRun Run(string program, IEnumerable<string> arguments, string input, Action<string> onLine, Stream output)
        {
            var startInfo = new ProcessStartInfo(program, string.Join(" ", arguments.Select(Quote)))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                WorkingDirectory = WorkingDirectory.Value
            };
            // English messages and UTF-8 for paths, log messages and property files.
            startInfo.EnvironmentVariables["LC_ALL"] = "C.UTF-8";

            Process process;
            try
            {
                process = Process.Start(startInfo);
            }
            catch (Win32Exception e)
            {
                throw new SvnException("The Subversion command-line client '" + program + "' could not be started (" + e.Message + "). Install Subversion (Debian package subversion).", 0);
            }

            using (process)
            {
                var errorText = process.StandardError.ReadToEndAsync();

                if (input != null)
                    process.StandardInput.Write(input);
                process.StandardInput.Close();

                var text = new StringBuilder();
                if (output != null)
                {
                    process.StandardOutput.BaseStream.CopyTo(output);
                }
                else
                {
                    string line;
                    while ((line = process.StandardOutput.ReadLine()) != null)
                    {
                        text.AppendLine(line);
                        onLine?.Invoke(line);
                    }
                }

                process.WaitForExit();

                var errors = new List<KeyValuePair<int, string>>();
                foreach (var line in errorText.Result.Split('\n'))
                {
                    var match = ErrorLine.Match(line.TrimEnd('\r'));
                    if (match.Success)
                        errors.Add(new KeyValuePair<int, string>(int.Parse(match.Groups[1].Value), match.Groups[2].Value));
                }

                return new SvnRun
                {
                    ExitCode = process.ExitCode,
                    Output = text.ToString(),
                    Errors = errors,
                    ErrorText = errorText.Result
                };
            }
        }

        /// <summary>
        /// Quotes an argument for Mono, which splits the command line as a POSIX shell does.
        /// </summary>
        private static string Quote(string argument)
        {
            return "'" + argument.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Writes the text to a new temporary file (UTF-8), for options that read a file (-F).
        /// </summary>
        public static string WriteTempFile(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text ?? "", new UTF8Encoding(false));
            return path;
        }
    }
}
