/*
 * Provides one reusable modal dialog that applies a language operation to the texts of the text
 * containers the user checks. The operation is move, copy, swap or delete. Show resets the chosen
 * operation and codes, then builds rows behind a progress dialog. Each row holds the text
 * occurrences of one container and its item count per language code. The form then shows a check
 * box grid with one count column per language, plus the operation and language selectors. Apply
 * groups the occurrences that the operation touches by document and updates each document through
 * an Updater. It then rebuilds the rows and keeps the dialog open, so the counts shown reflect the
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.UIFramework;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Progress;
using NLog;

using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Texts
{
    public class LanguageOperationsDialog : DefaultFormSpec
    {
        /// <summary>
        /// Rebuilt by every CollectInfo, so check marks are cleared after each Apply.
        /// </summary>
        private List<Row> rows;
        /// <summary>
        /// Union of the project's languages and every code found in any row's items. It supplies
        /// the grid columns and the combo box choices.
        /// </summary>
        private HashSet<string> allLanguageCodes;

        private OperationEnum operation;
        private string srcCode, dstCode;

        private static LanguageOperationsDialog instance;
        public static LanguageOperationsDialog Instance
        {
            // Created on first access and reused afterwards; Show clears the per-use state.
            get { return instance ?? (instance = new LanguageOperationsDialog()); }
        }

        /// <summary>
        /// Private so that Instance is the only way to obtain the dialog.
        /// </summary>
        private LanguageOperationsDialog()
        {
            ResetUI();
        }

        public override string Title
        {
            get { return "Language Operations"; }
        }

        public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
        {
            yield return new OkButton("Apply");
            yield return new CancelButton("Close");
        }

        /// <summary>
        /// ApplyOperation always returns false, so Apply leaves the dialog open; only Close
        /// dismisses it.
        /// </summary>
        public override bool OnOKPressed()
        {
            return ApplyOperation();
        }


        public void Show()
        {
            // This order matters: CollectControls reads operation, rows and allLanguageCodes while
            // the form is built, so they must be set before the form is created.
            ResetUI();
            CollectInfo();
            using (var form = new FormsForm(this) { Width = 800 })
                form.ShowDialog();
        }


        private void ResetUI()
        {
            operation = OperationEnum.Move;
            srcCode = dstCode = null;
        }



        private void CollectInfo()
        {
            Dialogs.ProgressDo("Collecting information...", ReallyCollectInfo);
        }

        private void ReallyCollectInfo()
        {
            var project = ModelerGui.Instance.Project;

            rows = ProjectUtil.GetTextContainers(project, false)
                .Select(tc => new Row(tc))
                .ToList();

            // ToSet drops duplicates. For example, project languages en and de plus items in en
            // and fr give the codes en, de and fr.
            allLanguageCodes = GetProjectLanguageCodes()
                .Concat(rows.SelectMany(r => r.ItemCount.Keys))
                .ToSet();
        }

        private static IList<string> GetProjectLanguageCodes()
        {
            var project = ModelerGui.Instance.Project;
            return project.Settings.Languages
                .Select(l => l.Code)
                .ToList();
        }


        public override void CollectControls(IGroup properties, IUIFrameworkForm uiForm)
        {
            var selection = properties.AddGroupBox("Selection");
            selection.AddLabel("Please select the documents and/or modules that you want to update.");
            selection.AddGrid<Row>("Selection", () => rows, InitGrid, 400)
                .InitLambdaTarget(EnumerableUtil.CommaSeparated(allLanguageCodes))
                .Validate(() =>
                    {
                        // Reads the Checked flags that the grid's check box column writes.
                        if (!rows.Any(r => r.Checked))
                            return new Validation(ValidationType.Error, "Please select at least one row using the check boxes.");

                        return null;
                    });
            // allLanguageCodes holds every project code, so it can only be larger when some items
            // use a language outside the project.
            if (GetProjectLanguageCodes().Count < allLanguageCodes.Count)
                selection.AddLabel(
                    "Note: The columns of languages for which there are items but which are not included in the project are gray.");
            
            // The operation group reads operation while it is being built, so its labels and
            // message follow the value held at that moment.
            CollectOperationProperties(properties.AddGroupBox("Operation"));
        }


        private void InitGrid(GridConfig<Row> config)
        {
            config.MultiSelect = true;

            // Writes straight into the row, where the validation and ReallyApplyOperation later
            // read it.
            config.AddCheckBoxColumn("", 24, r => r.Checked)
                .Set((r, v) => r.Checked = v)
                .FixedWidth(true).Frozen(true);

            config.AddImageColumn("", 24, r => r.Image)
                .BackColor(r => Color.White)
                .FixedWidth(true).Frozen(true);

            config.AddTextColumn("Name", 160, r => r.Name)
                .BackColor(r => Color.White)
                .FixedWidth(true).Frozen(true);

            var projectLanguageCodes = GetProjectLanguageCodes();

            foreach (var languageCode in allLanguageCodes)
            {
                // Each pass of the loop captures its own languageCode, so every column shows the
                // counts and color for its own language.
                config.AddTextColumn(GetLanguageDescription(languageCode), 160, r => GetCount(r, languageCode))
                    .BackColor(r => GetBackColor(projectLanguageCodes, languageCode))
                    .FixedWidth(true);
            }
        }

        private static string GetCount(Row row, string languageCode)
        {
            // Shows "-" when the container has no item in that language, and the number otherwise,
            // for example "3".
            if (!row.ItemCount.ContainsKey(languageCode)) return "-";
            return row.ItemCount[languageCode].ToString();
        }

        private static Color GetBackColor(ICollection<string> projectLanguageCodes, string languageCode)
        {
            // Gray marks a language that is used by items but is not in the project settings.
            if (!projectLanguageCodes.Contains(languageCode)) return Color.LightGray;
            return Color.White;
        }





        private void CollectOperationProperties(IGroup properties)
        {
            var operations = KeyValueList<OperationEnum>.FromEnum();
            // The radio buttons write straight into operation, which every later step reads.
            properties.AddRadioButtons<OperationEnum>("Operation", operations.Values, operations.FindKey, false)
                .Get(() => operation)
                .Set(v => operation = v);

            CollectOperationInfoProperty(properties);

            var sourcePropertyName = GetSourcePropertyName();
            var destinationPropertyName = GetDestinationPropertyName();

            // The options are shown by language description, while the chosen value stored in
            // srcCode or dstCode is the code.
            var comboCodes = KeyValueList<string>.FromList(allLanguageCodes, GetLanguageDescription);
            properties.AddComboBox(sourcePropertyName, comboCodes.Values, comboCodes.FindKey)
                .Get(() => srcCode)
                .Set(v => srcCode = v)
                .Validate(() =>
                    {
                        // Starts as null after ResetUI, so a language must be picked before Apply.
                        if (srcCode != null) return null;
                        return new Validation(ValidationType.Error, "Please select a language.");
                    });

            // Delete returns an empty destination name, so it gets no second combo box.
            if (!string.IsNullOrEmpty(destinationPropertyName))
            {
                properties.AddComboBox(destinationPropertyName, comboCodes.Values, comboCodes.FindKey)
                    .Get(() => dstCode)
                    .Set(v => dstCode = v)
                    .Validate(() =>
                        {
                            // Delete only needs the source language, so the destination checks are
                            // skipped.
                            if (this.operation == OperationEnum.Delete) return null;
                            if (dstCode == null) return new Validation(ValidationType.Error, "Please select a language.");
                            // Moving, copying or swapping a language onto itself is rejected.
                            if (dstCode == srcCode) return new Validation(ValidationType.Error, "Please select a different language.");
                            return null;
                        });
            }



        }

        private static string GetLanguageDescription(string languageCode)
        {
            var lang = Language.FromCode(languageCode);
            if (lang != null)
                return lang.Description;

            // Codes that Language.FromCode does not recognize still get a readable column and
            // option name.
            return "Unknown language (code '" + languageCode + "')";
        }


        private void CollectOperationInfoProperty(IGroup properties)
        {
            string message = "";
            // The explanation shown depends on the operation held when the controls are collected.
            switch (operation)
            {
                case OperationEnum.Move:
                    message =
                        "Moving the source language to the destination language will overwrite all texts in the destination "+
                        "language with those in the source language; "+
                        "texts that were absent in the source language will be absent in the destination language. "+
                        "Afterwards, all texts in the source language are deleted.";
                        break;
                case OperationEnum.Copy:
                    message =
                        "Copying the source language to the destination language will overwrite all texts in the destination "+
                        "language with those in the source language; "+
                        "texts that were absent in the source language will be absent in the destination language.";
                    break;
                case OperationEnum.Swap:
                    message = 
                        "Swapping the source language and the destination language will move all texts in the source language "+
                        "to the destination language and vice versa.";
                    break;
                case OperationEnum.Delete:
                    message =
                        "Deleting a language will delete all texts in that language.";
                        break;
            }

            properties.AddLabel(message);
        }


        private string GetSourcePropertyName()
        {
            // The same srcCode field holds "First language" for Swap and the only language for
            // Delete.
            switch (this.operation)
            {
                case OperationEnum.Move:
                case OperationEnum.Copy: return "Source language";
                case OperationEnum.Swap: return "First language";
                case OperationEnum.Delete: return "Language";
                default: return "";
            }
        }

        private string GetDestinationPropertyName()
        {
            switch (this.operation)
            {
                case OperationEnum.Move:
                case OperationEnum.Copy: return "Destination language";
                case OperationEnum.Swap: return "Second language";
                case OperationEnum.Delete: return "";
                default: return "";
            }
        }



        private bool ApplyOperation()
        {
            // Runs the update behind a progress dialog; the IProgressInfo it supplies is passed on
            // to the Updater.
            Dialogs.ProgressDo(true, false, ReallyApplyOperation);
            // Clears the operation and languages so the next Apply needs a fresh choice.
            ResetUI();

            // refresh info after operation
            CollectInfo();
            // Raised after the rows are rebuilt, so listeners see the project after the change.
            ModelerGui.Instance.Project.RaiseStructureChanged();
            return false; // don't close the dialog
        }

        private void ReallyApplyOperation(IProgressInfo info)
        {
            // Only checked rows are used; this local list hides the field of the same name.
            var rows = this.rows.FindAll(r => r.Checked);

            // Grouping by document lets the Updater visit each document once, even when several
            // rows or occurrences share it.
            var occurrencesPerDocument = new Dictionary<IDocument, List<TextOccurrence>>();
            foreach (var row in rows)
            {
                CollectOccurrencesPerDocument(occurrencesPerDocument, row);
            }


            // For example, Swap gives "swap language".
            var modeDescription = operation.ToString().ToLowerInvariant() + " language";
            var updater = new Updater(ModelerCore.Instance.Project);
            updater.UpdateDocuments("Updating texts", occurrencesPerDocument.Keys, modeDescription, doc =>
                {
                    // Every key comes from CollectOccurrencesPerDocument, so the lookup finds the
                    // list for each document passed in.
                    var occurrences = occurrencesPerDocument[doc];

                    foreach (var occ in occurrences)
                    {
                        PerformOperation(occ);
                    }
                }, true, info);
        }


        private void PerformOperation(TextOccurrence occurrence)
        {
            var text = occurrence.Text;
            // srcCode and dstCode come from the validated combo boxes. Delete uses srcCode alone.
            switch (operation)
            {
                case OperationEnum.Copy:
                    text.Copy(srcCode, dstCode);
                    break;
                case OperationEnum.Move:
                    text.Move(srcCode, dstCode);
                    break;
                case OperationEnum.Swap:
                    text.Swap(srcCode, dstCode);
                    break;
                case OperationEnum.Delete:
                    text.Delete(srcCode);
                    break;
            }
        }

        private void CollectOccurrencesPerDocument(Dictionary<IDocument, List<TextOccurrence>> occurrencesPerDocument,
                                                   Row row)
        {
            var applicableOccurrences = row.Occurrences.Where(IsOccurrenceApplicable);

            foreach (var occurrence in applicableOccurrences)
            {
                var key = occurrence.Document;
                // A document already reached through an earlier row keeps its list, and the new
                // occurrences are appended to it.
                if (!occurrencesPerDocument.ContainsKey(key))
                {
                    occurrencesPerDocument[key] = new List<TextOccurrence>();
                }

                occurrencesPerDocument[key].Add(occurrence);
            }
        }

        private bool IsOccurrenceApplicable(TextOccurrence occurrence)
        {
            switch (operation)
            {
                case OperationEnum.Copy:
                case OperationEnum.Move:
                case OperationEnum.Swap:
                    // Either language being present is enough, so texts that have only a
                    // destination translation are still visited.
                    return occurrence.Text.FindTranslation(srcCode) != null || occurrence.Text.FindTranslation(dstCode) != null;
                case OperationEnum.Delete:
                    // Delete only touches texts that actually have the chosen language.
                    return occurrence.Text.FindTranslation(srcCode) != null;
                default:
                    // Unknown operations select nothing, so no document is updated.
                    return false;
            }
        }
        






        private class Row : SelectionRecord<IProjectLevelTextContainer>
        {
            /// <summary>
            /// Maps a language code to the number of items in that language across all of the
            /// container's occurrences.
            /// </summary>
            public Dictionary<string, int> ItemCount { get; private set; }
            public ReadOnlyList<TextOccurrence> Occurrences { get; private set; }

            public Row(IProjectLevelTextContainer textContainer) :
                base(textContainer, textContainer.Image, textContainer.Name)
            {
                Occurrences = CollectOccurrences(textContainer);
                // This must follow CollectOccurrences, because the counts are computed from
                // Occurrences.
                ItemCount = CalculateItemCount(Occurrences);
            }

            /// <summary>
            /// For example, one occurrence with en and de items and another with only en gives {en:
            /// 2, de: 1}. Languages without items get no key.
            /// </summary>
            private static Dictionary<string, int> CalculateItemCount(IEnumerable<TextOccurrence> occurrences)
            {
                var list =
                    from occurrence in occurrences
                    from item in occurrence.Text.Items
                    group item by item.LanguageCode into g
                    select new {Key = g.Key, Count = g.Count()};
                return list.ToDictionary(v => v.Key, v => v.Count);
            }

            private static ReadOnlyList<TextOccurrence> CollectOccurrences(IProjectLevelTextContainer textContainer)
            {
                TextOccurrences occurrences = new TextOccurrences();
                // CollectTexts fills the collector with the container's occurrences, and its list
                // is kept as the row's data.
                TextProviderUtil.CollectTexts(textContainer, occurrences);
                return occurrences.Occurrences;
            }
        }

        /// <summary>
        /// Move is the starting choice, because ResetUI sets it.
        /// </summary>
        private enum OperationEnum
        {
            Move,
            Copy,
            Swap,
            Delete,
        }
    }
}
