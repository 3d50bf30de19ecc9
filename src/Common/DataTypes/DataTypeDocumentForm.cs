/*
 * Edits a data type through a form group. The constructor splits the given DataType into a base
 * kind, a range flag and an enumeration or entity identifier. CollectControls binds controls to
 * those fields, and GetDataType rebuilds a DataType from them. Range kinds are folded into their
 * base kinds for the Type combo box, and a separate Is range check box stands for the range form.
 * Every edit raises DataTypeChanged, and which extra controls appear depends on the kind at the
 * moment CollectControls runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common.DataTypes
{
    internal class DataTypeDocumentForm
    {
        /// <summary>
        /// Evaluated on each use, so selectors and the built type always see the context current at
        /// that moment.
        /// </summary>
        private readonly Func<IHasContext> getContext;
        /// <summary>
        /// The full allowed list, range kinds included; IsRangeAllowed checks it to decide whether
        /// the range form may be offered.
        /// </summary>
        private readonly IList<DataTypeKind> allowedKinds;

        /// <summary>
        /// Allowed kinds with each range kind mapped to its base kind and duplicates removed, e.g.
        /// Integer and IntegerRange collapse into one Integer entry.
        /// </summary>
        private readonly IEnumerable<DataTypeKind> dataTypeSelectableKinds;
        private DataTypeKind kind;
        private EnumerationIdentifier enumerationId;
        private DomainModels.EntityIdentifier entityId;
        /// <summary>
        /// Only read by GetDataType for Integer, Float and DateTime; it has no effect for other
        /// kinds.
        /// </summary>
        private bool isRange;

        /// <summary>
        /// Starts as an empty delegate so it can be raised without a null check.
        /// </summary>
        public event Action DataTypeChanged = () => { };

        public DataTypeDocumentForm(Func<IHasContext> getContext, DataType dataType, IList<DataTypeKind> allowedKinds)
        {
            this.getContext = getContext;
            this.allowedKinds = allowedKinds;

            dataTypeSelectableKinds = allowedKinds.Select(DataType.FromRangeKind).Distinct();

            SetDataType(dataType);
        }

        public void CollectControls(IGroup form)
        {
            form.AddComboBox("Type", dataTypeSelectableKinds, EnumUtil.GetCaption)
                .Get(() => kind)
                .Set(SetKind);
            // Decided from the kind at collection time, so after a kind change the check box
            // appears or disappears only when controls are collected again.
            if (IsRangeAllowed())
            {
                form.AddCheckBox("Is range")
                    .Get(() => isRange)
                    .Set(v => { isRange = v; DataTypeChanged(); });
            }

            if (kind == DataTypeKind.Enumeration)
            {
                form.AddIdentifierSelector<EnumerationIdentifier, Enumeration>(getContext(), "Enumeration", SelectEnumeration)
                    .Get(() => enumerationId)
                    .Set(v => { enumerationId = v; DataTypeChanged(); })
                    .Validate(GetValidation);
            }
            else if (kind == DataTypeKind.Object || kind == DataTypeKind.List)
            {
                form.AddIdentifierSelector<DomainModels.EntityIdentifier, DomainModels.IEntity>(getContext(), "Entity", SelectEntity)
                    .Get(() => entityId)
                    .Set(v => { entityId = v; DataTypeChanged(); })
                    .Validate(GetValidation);
            }
        }

        private Option<Enumeration> SelectEnumeration(Enumeration currentEnumeration)
        {
            return CommonSelectors.SelectDocument(getContext(), currentEnumeration, allowNone: false);
        }

        private Option<DomainModels.IEntity> SelectEntity(DomainModels.IEntity currentEntity)
        {
            return CommonSelectors.SelectEntity(getContext(), currentEntity, hasNoneButton: false);
        }

        /// <summary>
        /// Choosing a new kind clears the range flag, so switching from an integer range to Float
        /// yields plain Float; picking the same kind again changes nothing and raises no event.
        /// </summary>
        private void SetKind(DataTypeKind newKind)
        {
            if (newKind == kind)
            {
                return;
            }
            isRange = false;
            kind = newKind;
            DataTypeChanged();
        }

        public DataType GetDataType()
        {
            // An Enumeration, Object or List kind without a chosen identifier gives Unknown
            // instead of a half-built type.
            if (GetValidation() != null)
            {
                return DataType.Unknown;
            }

            switch (kind)
            {
                case DataTypeKind.Void:
                    return DataType.Void;
                case DataTypeKind.Boolean:
                    return DataType.Boolean;
                case DataTypeKind.Binary:
                    return DataType.Binary;
                case DataTypeKind.Integer:
                    return isRange ? DataType.IntegerRange : DataType.Integer;
                case DataTypeKind.Float:
                    return isRange ? DataType.FloatRange : DataType.Float;
                case DataTypeKind.DateTime:
                    return isRange ? DataType.DateTimeRange : DataType.DateTime;
                case DataTypeKind.String:
                    return DataType.String;
                case DataTypeKind.Enumeration:
                    return DataType.FromEnumerationId(enumerationId, getContext());
                case DataTypeKind.Object:
                    return DataType.Object(entityId, getContext());
                case DataTypeKind.List:
                    return DataType.List(entityId, getContext());
                default:
                    return DataType.Unknown;
            }
        }

        /// <summary>
        /// Returns null when valid; it serves both as the selectors' validator and as the guard in
        /// GetDataType.
        /// </summary>
        private Validation GetValidation()
        {
            if (kind == DataTypeKind.Enumeration && enumerationId == null)
            {
                return Validation.BlockingError("Please select an enumeration.");
            }
            if ((kind == DataTypeKind.Object || kind == DataTypeKind.List) && entityId == null)
            {
                return Validation.BlockingError("Please select an entity.");
            }
            return null;
        }

        private bool IsRangeAllowed()
        {
            switch (kind)
            {
                case DataTypeKind.Integer:
                    return allowedKinds.Contains(DataTypeKind.IntegerRange);
                case DataTypeKind.Float:
                    return allowedKinds.Contains(DataTypeKind.FloatRange);
                case DataTypeKind.DateTime:
                    return allowedKinds.Contains(DataTypeKind.DateTimeRange);
                default:
                    return false;
            }
        }

        private void SetDataType(DataType dataType)
        {
            // FromRangeKind turns e.g. IntegerRange into Integer; the range part is kept
            // separately in isRange below, and only the identifier matching the type is filled in.
            kind = DataType.FromRangeKind(dataType.Kind);
            if (dataType.IsEnumeration)
            {
                enumerationId = dataType.EnumerationId;
            }
            else if (dataType.IsObjectOrList)
            {
                entityId = dataType.EntityId;
            }
            isRange = dataType.IsRange;
        }
    }
}
