/*
 * Defines an index on an entity as an undoable list of attributes, identified by a GUID. Edits go
 * through UndoManager.Do so each one is a single undo step. Check reports indexes that are empty
 * or contain attributes unfit for indexing.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass("DomainModels", "EntityIndex"), UINameAttribute("Index")]
	[FocusObject]
	public class EntityIndex : DocumentObject<IEntity>
	{
		[ModelProperty(Name = "GUID", RetentionType = RetentionType.Always, IsIdentifier = true)]
		internal Guid Guid { get; set; }
		
		private readonly UndoAwareList<Attr> attributes;

		public EntityIndex(IEntity container) : base(container)
		{
			// Each constructed index gets a fresh GUID until another is assigned through the Guid
			// property.
			Guid = Guid.NewGuid();
			attributes = new UndoAwareList<Attr>(this);
		}
		
		public ReadOnlyList<Attr> Attributes
		{
			get { return attributes.ReadOnly(); }
		}

		/// <summary>
		/// Persists the same list that Attributes exposes read-only, under the storage name
		/// AttributePointers.
		/// </summary>
		[ModelProperty(Name = "AttributePointers", RetentionType = RetentionType.Always, StorageType = StorageType.List)]
		protected UndoAwareList<Attr> DbAttributes
		{
			get { return attributes; }
		}

		[UIContainer]
		public IEntity UIContainer
		{
			get { return this.Container; }
		}

		public bool Editable
		{
			get { return this.Container.Editable; }
		}

		internal void AddAttribute(Attr attribute)
		{
			if (attribute == null)
			{
				throw new ArgumentNullException("attribute");
			}
			// Rejects null and any attribute already present, before an undo step is recorded.
			if (this.attributes.Contains(attribute))
			{
				throw new ArgumentException("This index already contains the specified attribute.");
			}
			UndoManager.Do(this, "add attribute", () => this.attributes.Add(attribute));
		}
		
		internal void SetAttributes(System.Collections.Generic.IEnumerable<Attr> newAttributes)
		{
			// Clearing and refilling inside one undo action lets a single undo restore the
			// previous list.
			UndoManager.Do(this, "set attributes", () =>
			                                            {
															this.attributes.Clear();
															this.attributes.AddRange(newAttributes);
			                                            });
		}

		internal void RemoveAttribute(Attr attribute)
		{
			UndoManager.Do(this, "remove attribute", () => this.attributes.Remove(attribute));
		}

		internal void Check(Problems problems)
		{
			if (attributes.Count == 0)
			{
				problems.AddError("Empty index.").At(this);
			}
			var hasBinaryOrHashString = false;
			var hasUnlimitedStrings = false;
			foreach (var attribute in attributes)
			{
				if(attribute.Type == AttributeType.Binary || attribute.Type == AttributeType.HashString)
					hasBinaryOrHashString = true;
				// A String attribute with Length 0 counts as unlimited length, as the error below
				// states.
				if (attribute.Type == AttributeType.String && attribute.Length == 0)
					hasUnlimitedStrings = true;
			    // This error is added once per computed attribute. The type errors, by contrast,
			    // are collected in flags and reported at most once each, so two Binary attributes
			    // give one Binary error.
			    if (attribute.MicroflowId != null)
			        problems.AddError("Index cannot contain attribute '{0}' of which the value is computed by a microflow.", attribute.Name).At(this);
			}
			if (hasBinaryOrHashString)
				problems.AddError("An index cannot contain an attribute of type Binary or HashString.").At(this);
			if (hasUnlimitedStrings)
				problems.AddError("An index cannot contain an attribute of type String with unlimited length.").At(this);
		}
	}
}
