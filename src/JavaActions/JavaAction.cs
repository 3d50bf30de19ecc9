/*
 * Model document for a Java action: an ordered parameter list and a return type that starts as
 * Boolean. It handles validation, usage collection and keeping the matching .java file in step
 * under version control. Every file path comes from ActionsCode.GetActionFile relative to the
 * project directory, so generation and the move, delete and restore handlers all point at the same
 * file. Check requires documentation that fits inside the generated Javadoc block, and rejects
 * parameter names that differ only in case.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.JavaActions
{
    [ModelClass("JavaActions", "JavaAction")]
    public class JavaAction : NamedDocument, IFileSystemResource
    {
        /// <summary>
        /// Each kind listed has a case in ActionsCode.ReturnType. Unknown and the range kinds are
        /// left out, and ReturnType throws for them.
        /// </summary>
        public static readonly DataTypeKind[] ALLOWED_RETURN_TYPES = new[]
                                                                   {
                                                                       DataTypeKind.Object,
                                                                       DataTypeKind.List,
                                                                       DataTypeKind.Boolean,
                                                                       DataTypeKind.DateTime,
                                                                       DataTypeKind.Enumeration,
                                                                       DataTypeKind.Float,
                                                                       DataTypeKind.Integer,
                                                                       DataTypeKind.String,
                                                                   };

        public static readonly DataTypeKind[] ALLOWED_PARAMETER_TYPES = new[] 
                                                                    {
                                                                        DataTypeKind.Unknown, // Allow Unknown (handled as IZenranixObject) for backwards compatibility
                                                                        DataTypeKind.Object,
                                                                        DataTypeKind.List,
                                                                        DataTypeKind.Boolean,
                                                                        DataTypeKind.DateTime,
                                                                        DataTypeKind.Enumeration,
                                                                        DataTypeKind.Float,
                                                                        DataTypeKind.Integer,
                                                                        DataTypeKind.String,
                                                                    };

        private readonly List<JavaActionParameter> parameters;
        private DataType returnType;

        public JavaAction(FolderBase container, string name) : base(container, name)
        {
            parameters = new List<JavaActionParameter>();
            // New actions return Boolean until the return type is changed.
            returnType = DataType.Boolean;
        }

        [UsedImplicitly]
        JavaAction(FolderBase container) : this(container, "")
        {
        }

        #region Model property accessors

        /// <summary>
        /// Returns the live list, so callers add, remove and reorder parameters on it directly. Its
        /// order sets the order of the generated constructor arguments.
        /// </summary>
        [ModelProperty("Parameters")]
        public List<JavaActionParameter> Parameters
        {
            get { return parameters; }
        }

        [ModelProperty("ReturnType")]
        public DataType ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }

        /// <summary>
        /// A new identifier is built on each access from the current module and name, so it
        /// reflects renames and moves.
        /// </summary>
        public JavaActionIdentifier Identifier
        {
            get { return (JavaActionIdentifier)DocumentType.CreateIdentifier(GetModule(), Name); }
        }

        #endregion

        private IEnumerable<string> GetParameterNames()
        {
            return from parameter in Parameters select parameter.Name;
        }

        public override void CollectUsages(Usages usages)
        {
            foreach (var javaActionParameter in Parameters)
            {
                javaActionParameter.CollectUsages(usages);
            }

            returnType.CollectUsages(this, usages);
        }

        public override void Check(Problems problems)
        {
            base.Check(problems);
            if (!IsValidJavaComment(Documentation))
            {
                problems.AddError("Documentation contains illegal characters.").At(this);
            }

            foreach (var parameter in Parameters)
            {
                parameter.Check(problems);
            }

            // The comparison ignores case, so parameters "Amount" and "amount" are reported as
            // duplicates.
            var duplicates = GetParameterNames().Duplicates(s => s, StringComparer.InvariantCultureIgnoreCase);
            foreach (var duplicate in duplicates)
            {
                problems.AddError("Duplicate parameter name '{0}'.", duplicate).At(this);
            }
        }

        /// <summary>
        /// Only printable ASCII from space to tilde, plus tab, carriage return and line feed, is
        /// accepted, so any non-ASCII character fails. An empty string passes. Null makes
        /// Regex.IsMatch throw ArgumentNullException.
        /// </summary>
        public static bool IsValidJavaComment(string comments)
        {
            if (!Regex.IsMatch(comments, @"^[ -~\t\r\n]*$"))
            {
                return false;
            }

            if (comments.Contains("*/"))
            {
                return false;
            }
            return true;
        }

        public override void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
        {
            javaFiles.Add(JavaFileKind.JavaAction, GetRelativeFilePath(GetModule(), Name));
        }

        /// <summary>
        /// Optional module and name let the move handler compute the path an action had, or will
        /// have, in another place.
        /// </summary>
        public string GetAbsoluteFilePath(IModule module = null, string name = null)
        {
            return Path.Combine(GetProject().ProjectDir, GetRelativeFilePath(module ?? GetModule(), name ?? Name));
        }

        public string GetRelativeFilePath()
        {
            return GetRelativeFilePath(GetModule(), Name);
        }

        private static string GetRelativeFilePath(IModule module, string name)
        {
            return ActionsCode.GetActionFile(module, name, true);
        }

        public override string GetHelpPageName()
        {
            return "Java+Actions";
        }

        /// <summary>
        /// Returns true and does nothing when the old file does not exist, or when the old and new
        /// paths are equal as strings. Otherwise the result is whatever SvnUtil.MoveFile reports.
        /// </summary>
        public bool UpdateFileSystemForMove(ActionMode mode, IModule oldContainer, string oldName, IModule newContainer, string newName)
        {
            var oldFile = GetAbsoluteFilePath(oldContainer, oldName);
            if (!File.Exists(oldFile))
            {
                return true;
            }

            var newFile = GetAbsoluteFilePath(newContainer, newName);
            if (oldFile == newFile)
            {
                return true;
            }

            return SvnUtil.MoveFile(mode, "Java action", oldFile, newFile);
        }

        public void UpdateFileSystemForDelete()
        {
            // The file is deleted only when exactly one action in the module has this name. If
            // another action shares the name, and so the file, the file stays.
            if (GetModule().GetDocuments<JavaAction>(j => j.Name == Name, false).Count() == 1)
                SvnUtil.DeleteFile("Java action", GetAbsoluteFilePath());
        }

        /// <summary>
        /// Restoring reverts the file from version control only when it is missing. An existing
        /// file is left as it is.
        /// </summary>
        public void UpdateFileSystemForRestore()
        {
            var filePath = GetAbsoluteFilePath();
            if (!File.Exists(filePath))
            {
                SvnUtil.Revert(filePath);
            }
        }
    }
}
