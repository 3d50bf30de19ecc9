/*
 * Shows a dialog that batch-translates texts from a source language into a destination language,
 * or batch-replaces texts in one language, across the project's documents and modules. On
 * construction it collects every text occurrence, groups them into one grid row per distinct
 * source text (and, when translating, per existing translation), and shows the rows filtered by a
 * search string and a selected set of text containers. The user edits the destination column
 * directly, in a pop-up, or through an Excel round trip, and the lower grid lists where the
 * selected row occurs. The Batch button writes every changed, visible row back to its occurrences
 * in the selected containers, then rebuilds the rows from the project. The grid, the row count
 * label and the export/import all read the shared container selection, so any change to it goes
 * through the SelectedTextContainers setter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Progress;
using Wintellect.PowerCollections;
using OfficeOpenXml;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Texts
{
    public sealed partial class BatchForm : ModelerForm
    {
        /// <summary>
        /// Marks the first cell of an exported sheet as a container filter; Import uses it to tell
        /// a filter row from the language header row.
        /// </summary>
        private const string TEXT_CONTAINERS_PREFIX = "Filter: ";

        /// <summary>
        /// Rows of the translations grid, rebuilt from the project after each batch run;
        /// GetFilteredItems narrows them for display, export and RunBatch.
        /// </summary>
        private List<GridItem> gridItems;

        private readonly IProject project;
        private readonly bool isTranslation;
        private readonly string srcCode, dstCode;
        /// <summary>
        /// Every container in the project, fixed for the form's lifetime; the selection is compared
        /// against it to detect the "(all)" state.
        /// </summary>
        private readonly IList<IProjectLevelTextContainer> allTextContainers;

        private IList<IProjectLevelTextContainer> _selectedTextContainers;

        private static readonly Image EXCEL_ICON = Properties.Resources.page_white_excel;
        private static readonly Bitmap OPEN_ICON = Properties.Resources.open_document_16_h;

        /// <summary>
        /// The mode flag picks the window title, the button caption and the column captions, and
        /// decides whether existing destination texts take part in grouping.
        /// </summary>
        public BatchForm(IProject project, bool isTranslation, string srcCode, string dstCode)
        {
            InitializeComponent();

            string sourceLanguageDescription = Language.FromCode(srcCode).Description;
            string destinationLanguageDescription = Language.FromCode(dstCode).Description;

            if (isTranslation)
            {
                Text = "Batch translate from '" + sourceLanguageDescription + "' to '" + destinationLanguageDescription + "'";
                btnBatch.Text = "Translate";
            }
            else
            {
                Text = "Batch replace in '" + destinationLanguageDescription + "'";
                btnBatch.Text = "Replace";
            }
            this.project = project;
            this.isTranslation = isTranslation;
            this.srcCode = srcCode;
            this.dstCode = dstCode;
            this.allTextContainers = project.GetTextContainers(false).ToList();
            // Starts with every container selected, so the container filter in GetFilteredItems is
            // skipped until the user narrows it.
            SelectedTextContainers = allTextContainers;

            InitGridItems();
            InitGrid();

            InitOccurrencesGrid();
            RefreshItems();
        }

        /// <summary>
        /// Each assignment refreshes the read-only filter text box and rebuilds the grid, so
        /// callers never refresh by hand after changing the selection.
        /// </summary>
        private IList<IProjectLevelTextContainer> SelectedTextContainers
        {
            get { return _selectedTextContainers; }
            set
            {
                _selectedTextContainers = value;
                txtTextContainers.Text = GetTextContainersText();
                RefreshItems();
            }
        }

        /// <summary>
        /// Produces the display text for the selection, also written into the exported filter row:
        /// "(none)" when empty, "(all)" when equal to every container, else the names joined by
        /// commas.
        /// </summary>
        private string GetTextContainersText()
        {
            if (!SelectedTextContainers.Any())
            {
                return "(none)";
            }
            else if (AllTextContainersSelected())
            {
                return "(all)";
            }
            else
            {
                return SelectedTextContainers.Select(m => m.Name).CommaSeparated();
            }
        }

        /// <summary>
        /// Compares as sets, so the same containers in another order still count as all selected.
        /// </summary>
        private bool AllTextContainersSelected()
        {
            return SelectedTextContainers.UnorderedEquals(allTextContainers);
        }

        /// <summary>
        /// Groups occurrences by a key of source text plus, when translating, the current
        /// destination text. Example: three occurrences of "Save", two already translated as
        /// "Speichern" and one untranslated, give two rows, ("Save", "") with one occurrence and
        /// ("Save", "Speichern") with two; in replace mode they give one row with three
        /// occurrences.
        /// </summary>
        private void InitGridItems()
        {
            gridItems = new List<GridItem>();

            // A SortedDictionary orders the rows by TranslationKey.CompareTo, that is ordinal by
            // source text and then by destination text.
            SortedDictionary<TranslationKey, MultiDictionary<IProjectLevelTextContainer, TextOccurrence>> srcDstToOccurrences = new SortedDictionary<TranslationKey, MultiDictionary<IProjectLevelTextContainer, TextOccurrence>>();

            foreach (IProjectLevelTextContainer textContainer in allTextContainers)
            {
                TextOccurrences occurrences = new TextOccurrences();
                TextProviderUtil.CollectTexts(textContainer, occurrences);

                foreach (TextOccurrence occurrence in occurrences.Occurrences)
                {
                    Text text = occurrence.Text;
                    var translation = text.FindTranslation(srcCode);
                    string source = (translation == null ? "" : translation.Text);

                    // Occurrences without a source translation, or whose source is only
                    // whitespace, get no row.
                    if (source.Trim() == "")
                    {
                        continue;
                    }

                    // In replace mode the destination part stays empty, so all occurrences with
                    // the same source text share one key.
                    TranslationKey key = new TranslationKey(source, "");
                    if (isTranslation)
                    {
                        var destTranslation = text.FindTranslation(dstCode);

                        if (destTranslation != null)
                        {
                            key.DestinationText = destTranslation.Text;
                        }
                    }

                    // The MultiDictionary is created with duplicate values disallowed, so the same
                    // occurrence is not listed twice under one container.
                    if (!srcDstToOccurrences.ContainsKey(key))
                    {
                        srcDstToOccurrences.Add(key, new MultiDictionary<IProjectLevelTextContainer, TextOccurrence>(false));
                    }

                    srcDstToOccurrences[key].Add(textContainer, occurrence);
                }
            }

            foreach (var kvp in srcDstToOccurrences)
            {
                gridItems.Add(new GridItem(kvp.Key.SourceText, kvp.Key.DestinationText, kvp.Value));
            }
        }

        /// <summary>
        /// The row source is GetFilteredItems, so each Rebuild re-applies the search text and
        /// container filter; only the destination column has a setter and is editable.
        /// </summary>
        private void InitGrid()
        {
            grdTranslations.Init(GetFilteredItems, config => {
                config.EditOnEnter = false;
                config.FullRowSelect = false;

                config.AddTextColumn (GetSourceColumnCaption(), 50, i => i.SourceText);
                // Counts only occurrences in the selected containers, so the number changes with
                // the filter even though the row's occurrences do not.
                config.AddNumberColumn("#", 10, i => i.GetFilteredOccurrences(SelectedTextContainers).Count());
                config.AddTextColumn(GetDestinationColumnCaption(), 50, i => i.DestinationText).Set((i, v) => i.DestinationText = v);

                config.AddToolEditButton(EditInPopUp, "Edit").Caption("Edit in pop-up");

                config.AddToolCustomButton("Export to Excel...", s => Export()).Image(EXCEL_ICON);
                config.AddToolCustomButton("Import from Excel...", s => Import()).Image(EXCEL_ICON);
            });

            // Keeps the occurrences grid in step with the selected translation row.
            grdTranslations.SelectionChanged += config_SelectionChanged;
        }

        /// <summary>
        /// Commits any in-cell edit first so the pop-up starts from the text currently typed in the
        /// grid; assigning through DestinationText marks the row changed only if the text differs.
        /// </summary>
        private void EditInPopUp(GridItem item)
        {
            grdTranslations.CommitEdit();

            TranslationForm translationForm = new TranslationForm(srcCode, item.SourceText, dstCode, item.DestinationText);
            if (translationForm.ShowDialog("Translation", "", 640))
            {
                item.DestinationText = translationForm.DestinationText;
            }
        }

        void config_SelectionChanged()
        {
            grdOccurrences.Rebuild();
        }

        /// <summary>
        /// Lists where the selected translation row occurs; each row is a TextOccurrence shown by
        /// its document and focus object.
        /// </summary>
        private void InitOccurrencesGrid()
        {
            grdOccurrences.Init(GetOccurrencesGridItems, (config) =>
            {
                config.FullRowSelect = true;
                config.MultiSelect = false;
                config.AddTextColumn("Document", 10, o => o.Document.TypeAndName(false, true));
                config.AddTextColumn("Object", 10, o => o.FocusObject.TypeAndName(false, true));
                config.AddToolEditButton(GoToOccurrence, "Edit").Caption("Show occurrence").Image(OPEN_ICON);
            });
        }

        /// <summary>
        /// Opens the document's editor focused on the occurrence's object; documents that have a
        /// model editor are not opened and the user gets a message instead.
        /// </summary>
        private static void GoToOccurrence(TextOccurrence occurrence)
        {
            if (!occurrence.Document.HasModelEditor())
            {
                DocumentUtil.Edit(occurrence.Document, occurrence.FocusObject, false);
            }
            else
            {
                Dialogs.Info("Cannot show occurrences in pop-up editors.");
            }
        }

        /// <summary>
        /// Shows occurrences only when exactly one translation row is selected; zero or several
        /// selected rows give an empty list.
        /// </summary>
        private IEnumerable<TextOccurrence> GetOccurrencesGridItems()
        {
            var selectedObjects = grdTranslations.GetSelectedObjects();
            if (selectedObjects.Count != 1)
            {
                return Enumerable.Empty<TextOccurrence>();
            }

            GridItem item = (GridItem)selectedObjects[0];
            // Limited to the selected containers, matching the count in the "#" column.
            return item.GetFilteredOccurrences(SelectedTextContainers);
        }

        private string GetSourceColumnCaption()
        {
            if (isTranslation)
            {
                return "Source (" + Language.FromCode(srcCode).Description + ")";
            }
            return "Text";
        }

        private string GetDestinationColumnCaption()
        {
            return isTranslation ? "Translation (" + Language.FromCode(dstCode).Description + ")" : "Replace with";
        }

        /// <summary>
        /// Applies the case-insensitive search on source text, then, unless all containers are
        /// selected, keeps rows with at least one occurrence in a selected container. Example:
        /// searching "sav" with only container A selected keeps a "Save" row occurring in A and B
        /// but drops one occurring only in B.
        /// </summary>
        private List<GridItem> GetFilteredItems()
        {
            IEnumerable<GridItem> result = gridItems;
            if (!string.IsNullOrEmpty(txtSearchText.Text))
            {
                result = result.Where(i => i.SourceText.ContainsIgnoreCase(txtSearchText.Text));
            }
            if (!AllTextContainersSelected())
            {
                result = result.Where(i => i.ContainerToOccurrences.Keys.ToSet().Overlaps(SelectedTextContainers));
            }
            return result.ToList();
        }

        /// <summary>
        /// Updates the line count label from the rebuilt grid, so it reflects the filtered rows,
        /// not all rows.
        /// </summary>
        private void RefreshItems()
        {
            grdTranslations.Rebuild();
            txtNumberOfLines.Text = "" + grdTranslations.RowCount;
        }

        /// <summary>
        /// Rows are rebuilt after the run because the new destination texts change the grouping
        /// keys when translating.
        /// </summary>
        void btnApply_Click(object sender, EventArgs e)
        {
            RunBatch();
            InitGridItems();
            RefreshItems();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Asks only when some row is still marked changed; RunBatch clears the marks, so closing
        /// right after a batch does not prompt. Answering "No" cancels the close.
        /// </summary>
        private void BatchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool containsChangedItems = gridItems.Any(item => item.IsChanged);
            String[] buttons = { "Yes", "No" };
            if (containsChangedItems && Dialogs.AskWarning("Changes will be lost. Are you sure that you want to close?", buttons, "No") == "No")
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gathers, per document, the new text for every occurrence of each changed visible row
        /// within the selected containers, so unchanged or filtered-out rows are not written back.
        /// </summary>
        private void RunBatch()
        {
            Dictionary<IDocument, Dictionary<Text, string>> translationDict = new Dictionary<IDocument, Dictionary<Text, string>>();

            foreach (GridItem item in GetFilteredItems())
            {
                if (item.IsChanged)
                {
                    IEnumerable<TextOccurrence> occs = item.GetFilteredOccurrences(SelectedTextContainers);
                    foreach (TextOccurrence occurrence in occs)
                    {
                        if (!translationDict.ContainsKey(occurrence.Document))
                        {
                            translationDict.Add(occurrence.Document, new Dictionary<Text, string>());
                        }
                        translationDict[occurrence.Document].Add(occurrence.Text, item.DestinationText);
                    }
                }
            }

            // The collected changes are applied inside a progress dialog.
            Dialogs.ProgressDo(true, false, info => ApplyChanges(info, translationDict));

            // Raised after the update so other views reload, and all change marks are cleared,
            // including those on rows hidden by the filter.
            project.RaiseStructureChanged();
            foreach (GridItem item in gridItems)
            {
                item.IsChanged = false;
            }
        }

        /// <summary>
        /// Lets the Updater visit each affected document once and, inside its callback, sets the
        /// destination language value of every collected Text.
        /// </summary>
        private void ApplyChanges(IProgressInfo info, Dictionary<IDocument, Dictionary<Text, string>> translationDict)
        {
            String progressTitle = isTranslation ? "Translating texts" : "Replacing texts";
            new Updater(project).UpdateDocuments(progressTitle, translationDict.Keys, "batch operation", delegate(IDocument document)
            {
                Dictionary<Text, string> translations = translationDict[document];
                foreach (var kvp in translations)
                {
                    kvp.Key.Set(dstCode, kvp.Value);
                }
            }, true, info);
        }

        private void txtSearchText_TextChanged(object sender, EventArgs e)
        {
            RefreshItems();
        }

        private void BatchForm_Shown(object sender, EventArgs e)
        {
            txtSearchText.Focus();
        }

        /// <summary>
        /// Writes an optional italic filter row (only when not all containers are selected), a bold
        /// header row with both language descriptions, then one row per distinct visible source
        /// text; Import reads the same layout back.
        /// </summary>
        private void Export()
        {
            SaveFileDialog dlg = new SaveFileDialog() {Title = "Export Texts", Filter = "Excel OpenXML files (*.xlsx)|*.xlsx"};
            if (dlg.ShowDialog() != DialogResult.OK) { return; }

            string filename = dlg.FileName;
            try {
                // Deleting first makes the package start from a new file; an IOException here
                // means the file is locked, so the export stops with a message.
                File.Delete(filename);
            }
            catch (IOException ex) {
                Dialogs.Info("The file '" + filename + "' could not be overwritten, probably because it is open in another application (e.g. Excel).", ex.ToString());
                return;
            }

            using (
                ExcelPackage package = new ExcelPackage(new FileInfo(filename)))
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Translations");
                int rowIndex = 1;
                string sourceLanguageDescription = Language.FromCode(srcCode).Description;
                string destinationLanguageDescription = Language.FromCode(dstCode).Description;
                if (!AllTextContainersSelected())
                {
                    worksheet.Cells[rowIndex, 1].Value = string.Format("{0}{1}", TEXT_CONTAINERS_PREFIX, GetTextContainersText());
                    worksheet.Cells[rowIndex, 1].Style.Font.Italic = true;
                    rowIndex++;
                }
                worksheet.Cells[rowIndex, 1].Value = sourceLanguageDescription;
                worksheet.Cells[rowIndex, 1].Style.Font.Bold = true;
                worksheet.Cells[rowIndex, 2].Value = destinationLanguageDescription;
                worksheet.Cells[rowIndex, 2].Style.Font.Bold = true;
                rowIndex++;
                // When translating, one source text can have several rows with different
                // translations; only the first of them in grid order is exported.
                var done = new HashSet<string>();
                foreach (GridItem item in GetFilteredItems())
                {
                    if (done.Add(item.SourceText))
                    {
                        worksheet.Cells[rowIndex, 1].Value = item.SourceText;
                        worksheet.Cells[rowIndex, 1].Style.WrapText = true;
                        worksheet.Cells[rowIndex, 2].Value = item.DestinationText;
                        worksheet.Cells[rowIndex, 2].Style.WrapText = true;
                        rowIndex++;
                    }
                }
                worksheet.Column(1).Width = 60;
                worksheet.Column(2).Width = 60;

                package.Workbook.Properties.Title = "Translations";
                package.Workbook.Properties.Author = "Zenranix Business Modeler " + ModelerVersion.GetVersionText();
                package.Workbook.Properties.Comments = "From " + sourceLanguageDescription + " to " + destinationLanguageDescription;
                package.Save();
            }
        }

        /// <summary>
        /// Reads a sheet laid out as Export writes it and copies each second-column text onto the
        /// matching rows; the rows stay marked changed until Batch is clicked.
        /// </summary>
        private void Import()
        {
            OpenFileDialog dlg = new OpenFileDialog() { Title = "Import Texts", Filter = "Excel OpenXML files (*.xlsx)|*.xlsx" };
            if (dlg.ShowDialog() != DialogResult.OK) { return; }

            FileInfo file = new FileInfo(dlg.FileName);

            ExcelPackage package;
            try
            {
                package = new ExcelPackage(file);
            }
            catch (IOException ex)
            {
                Dialogs.Error("Could not open file \"" + dlg.FileName + "\". Please close all applications (e.g. Excel) that are using this file and try again.", ex.ToString());
                return;
            }

            int numberOfItems = 0;
            List<string> errors = new List<string>();
            // Disposes the package even when the language check stops the import early.
            using (package)
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets[1];
                int startRow = 1;
                string moduleFilter = worksheet.Cells[startRow, 1].Value as string;
                // A leading filter row replaces the current selection; without one, all containers
                // are selected so the import matches an unfiltered export.
                if (moduleFilter != null && moduleFilter.StartsWith(TEXT_CONTAINERS_PREFIX))
                {
                    SetEnabledModules(moduleFilter);
                    startRow++;
                }
                else
                {
                    SelectedTextContainers = allTextContainers;
                }
                
                // The post-increment checks the header row and then moves startRow to the first
                // data row.
                if (!CheckLanguages(worksheet, startRow++))
                {
                    return;
                }

                // Rows lacking either text are recorded as errors and skipped rather than ending
                // the import.
                for (int row = startRow; row <= worksheet.Dimension.End.Row; ++row)
                {
                    string sourceText = worksheet.Cells[row, 1].Value as string;
                    string destinationText = worksheet.Cells[row, 2].Value as string;
                    if (string.IsNullOrEmpty(sourceText))
                    {
                        errors.Add(string.Format("Row {0}: First column does not contain text.", row));
                        continue;
                    }
                    if (string.IsNullOrEmpty(destinationText))
                    {
                        errors.Add(string.Format("Row {0}: Second column does not contain text.", row));
                        continue;
                    }

                    bool found = false;
                    // Matching is exact and case-sensitive and covers all rows, not only visible
                    // ones, so one sheet row can update several grid rows sharing the same source
                    // text.
                    foreach (var item in gridItems)
                    {
                        if (item.SourceText.Equals(sourceText))
                        {
                            item.DestinationText = destinationText;
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        errors.Add(string.Format("Row {0}: Could not find source text '{1}' in grid.", row, sourceText));
                    }
                    else
                    {
                        // Counts sheet rows that matched, not the number of grid rows they
                        // updated.
                        numberOfItems += 1;
                    }
                }
            }
            // The summary form is shown modeless with the count and the collected errors.
            grdTranslations.Rebuild();
            ImportTextsForm importForm = new ImportTextsForm(numberOfItems, errors);
            importForm.Show();
        }

        /// <summary>
        /// Splits the names after the prefix at each ", " and selects the containers with those
        /// names; names matching no container are listed in a warning but do not stop the import.
        /// </summary>
        private void SetEnabledModules(string modules)
        {
            var moduleNames = modules.Substring(TEXT_CONTAINERS_PREFIX.Length).Split(new []{", "}, StringSplitOptions.None).ToSet();
            SelectedTextContainers = allTextContainers.Where(m => moduleNames.Contains(m.Name)).ToList();

            var notFoundModuleNames = moduleNames.Except(allTextContainers.Select(tc => tc.Name)).ToList();
            if (notFoundModuleNames.Any())
            {
                Dialogs.Warning(string.Format("The filter specified in the file could not be completely applied. Please adjust the documents/modules filter before clicking '{0}'.{1}{1}The following documents and/or modules could not be found:{1}{2}", btnBatch.Text, Environment.NewLine, notFoundModuleNames.Separated(Environment.NewLine)));
            }
        }

        /// <summary>
        /// Requires both header cells to hold strings; when they differ from the form's language
        /// descriptions, the user's answer decides whether importing goes on.
        /// </summary>
        private bool CheckLanguages(ExcelWorksheet worksheet, int startRow)
        {
            string fileSource = worksheet.Cells[startRow, 1].Value as string;
            string fileDestination = worksheet.Cells[startRow, 2].Value as string;

            if (fileSource == null || fileDestination == null)
            {
                Dialogs.Error("The first two columns of the first row of the spreadsheet should contain source and destination language.");
                return false;
            }

            string sourceLanguageDescription = Language.FromCode(srcCode).Description;
            string destinationLanguageDescription = Language.FromCode(dstCode).Description;

            if (fileSource != sourceLanguageDescription || fileDestination != destinationLanguageDescription)
            {
                string languageMismatchText =
                    Environment.NewLine + Environment.NewLine +
                    "File source language: " + fileSource + Environment.NewLine +
                    "File destination language: " + fileDestination + Environment.NewLine + Environment.NewLine +
                    "Grid source language: " + sourceLanguageDescription + Environment.NewLine +
                    "Grid destination language: " + destinationLanguageDescription + Environment.NewLine + Environment.NewLine;
                return Dialogs.AskWarning(string.Format("The languages specified in the file do not match the languages of the grid.{0}Do you want to continue importing?",
                    languageMismatchText));
            }

            return true;
        }

        /// <summary>
        /// The dialog starts from the current selection; the result is assigned only when
        /// confirmed, and the setter refreshes the grid.
        /// </summary>
        private void btnEditModules_Click(object sender, EventArgs e)
        {
            ModuleSelectionForm moduleSelectionForm = new ModuleSelectionForm(project, this.SelectedTextContainers.ToSet());
            if (moduleSelectionForm.ShowDialog("Select Documents/Modules", "", 300))
            {
                this.SelectedTextContainers = moduleSelectionForm.SelectedModules;
            }
        }

        /// <summary>
        /// One translations grid row: a source text, an editable destination text, and the
        /// occurrences grouped by the container that holds them.
        /// </summary>
        private class GridItem
        {
            private bool isChanged;
            private readonly string srcText;
            private string dstText;
            private readonly MultiDictionary<IProjectLevelTextContainer, TextOccurrence> containerToOccurrences;

            public GridItem(string srcText, string dstText, MultiDictionary<IProjectLevelTextContainer, TextOccurrence> containerToOccurrences)
            {
                this.isChanged = false;
                this.srcText = srcText;
                this.dstText = dstText;
                this.containerToOccurrences = containerToOccurrences;
            }

            public String SourceText { get { return srcText; } }
            /// <summary>
            /// Marks the row changed only when the value actually differs, so re-entering the same
            /// text leaves it unchanged.
            /// </summary>
            public String DestinationText
            {
                get { return dstText; }
                set
                {
                    if (dstText != value)
                    {
                        isChanged = true;
                        dstText = value;
                    }
                }
            }
            /// <summary>
            /// Settable so RunBatch can clear the mark after writing the row back.
            /// </summary>
            public Boolean IsChanged { get { return isChanged; } set { isChanged = value; } }
            public MultiDictionary<IProjectLevelTextContainer, TextOccurrence> ContainerToOccurrences { get { return containerToOccurrences; } }

            /// <summary>
            /// Concatenates the occurrences of each given container in the order the containers are
            /// given.
            /// </summary>
            public IEnumerable<TextOccurrence> GetFilteredOccurrences(IEnumerable<IProjectLevelTextContainer> textContainers)
            {
                return textContainers.SelectMany(tc => ContainerToOccurrences[tc]);
            }
        }

        /// <summary>
        /// Grouping key for InitGridItems; equality and ordering both compare the two texts
        /// ordinally, so equal keys always compare as zero.
        /// </summary>
        private class TranslationKey : IComparable
        {
            public TranslationKey(string sourceText, string destinationText)
            {
                SourceText = sourceText;
                DestinationText = destinationText;
            }

            public string SourceText { get; private set; }
            /// <summary>
            /// Settable only so InitGridItems can fill it before the key is added; changing it
            /// afterwards would break the sorted dictionary's order.
            /// </summary>
            public string DestinationText { get; set; }

            public override int GetHashCode()
            {
                return SourceText.GetHashCode() ^ DestinationText.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                TranslationKey key = obj as TranslationKey;
                if (key == null)
                {
                    return false;
                }

                return key.SourceText == SourceText && key.DestinationText == DestinationText;
            }

            /// <summary>
            /// Sorts by source text first and only uses the destination text to separate rows with
            /// the same source.
            /// </summary>
            public int CompareTo(object obj)
            {
                TranslationKey that = obj as TranslationKey;

                if (that == null)
                {
                    return -1;
                }

                int result;

                result = string.CompareOrdinal(SourceText, that.SourceText);
                if (result != 0)
                {
                    return result;
                }
                result = string.CompareOrdinal(DestinationText, that.DestinationText);
                return result;
            }
        }
    }
}
