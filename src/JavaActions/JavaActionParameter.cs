/*
 * Holds one named, typed parameter of a Java action. Name and type sit in undo-aware fields, and
 * their setters route each change through the undo manager. Renaming goes through the shared
 * refactoring routine, which checks the new name against every parameter of the same action.
 * Identifiers are rebuilt from the action's identifier and the current name on each read, so they
 * follow renames.
 */
using System;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.JavaActions
{
    [ModelClass("JavaActions", "JavaActionParameter")]
    public sealed class JavaActionParameter : DocumentObject<JavaAction>, IActionParameter, IIdentifiable
    {
        /// <summary>
        /// One strict naming rule set, shared by Rename and Check, so a name accepted by one is
        /// judged by the same rules in the other.
        /// </summary>
        private static readonly NameConfig nameConfig = NameConfig.Strict;

        private readonly UndoAware<string> _name;
        private readonly UndoAware<DataType> _type;

        public JavaActionParameter(JavaAction container, string name, DataType type)
            : base(container)
        {
            _name = new UndoAware<string>(this, name);
            _type = new UndoAware<DataType>(this, type);
        }

        /// <summary>
        /// Starts with an empty name and an unknown type, so TypeAsString shows "Any object" until
        /// a type is chosen.
        /// </summary>
        public JavaActionParameter(JavaAction container) : this(container, "", DataType.Unknown)
        {
        }

        #region Attributes

        [ModelProperty("Name")]
        public string Name
        {
            get { return _name.Value; }
            set
            {
                // The change is recorded under the key "name" instead of being assigned directly,
                // so it takes part in undo.
                UndoManager.PropDo(this, "name", delegate
                                                          {
                                                              _name.Value = value;
                                                          });
            }
        }

        [ModelProperty("Type")]
        public DataType Type
        {
            get { return _type.Value; }
            set
            {
                UndoManager.PropDo(this, "type", delegate
                                                          {
                                                              _type.Value = value;
                                                          });
            }
        }

        #endregion

        #region Properties

        public string TypeAsString
        {
            // An unknown type is shown as "Any object"; any other type uses its own string form.
            get { return Type.IsUnknown ? "Any object" : Type.ToString(); }
        }

        #endregion

        #region Public Methods

        public JavaActionParameterIdentifier Identifier
        {
            // A new identifier is built on each read from the current name, so a value read before
            // a rename no longer matches afterwards.
            get { return new JavaActionParameterIdentifier(Container.Identifier, Name); }
        }

        public bool Rename(ActionMode mode, string newName)
        {
            string oldName = Name;

            // The sibling names come from all of the container's parameters, which still include
            // this parameter under its old name. The returned bool is the refactoring routine's
            // result, and the setter runs only through the delegate given to it.
            return Refactoring.Rename(mode, this, nameConfig, oldName, newName,
                Container.Parameters.ConvertAll(p => p.Name),
                delegate { Name = newName; });
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", _name, TypeAsString);
        }

        #endregion

        #region Event Handlers

        public void CollectUsages(Usages usages)
        {
            Type.CollectUsages(this, usages);
        }

        public void Check(Problems problems)
        {
            // The name is checked against the container, so problems are reported in the scope of
            // the owning Java action.
            problems.CheckName(nameConfig, Container, Name);
        }

        #endregion

        #region Implementation of IIdentifiable

        Identifier IIdentifiable.Identifier
        {
            get { return new JavaActionParameterIdentifier(Container.Identifier, Name); }
        }

        #endregion
    }
}
