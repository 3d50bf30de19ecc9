/*
 * Edits one data set and lets the user switch its source between an OQL query and a Java action.
 * Both source objects are kept in fields: the constructor reuses the data set's current source and
 * creates the other, so switching only reassigns dataSet.Source and leaves the other object's
 * contents in place. Text boxes push edits back through registered callbacks guarded by cached
 * view strings. The column and parameter grids route add, edit and delete through handlers, most
 * of them wrapped in UndoManager calls. RebuildContents reloads every control from the model, and
 * parameter changes rebuild the query editor's language.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Oql;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.TextEditor;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets {
    public partial class DataSetEditor : TabbedEditorControl {
        private readonly DataSet dataSet;
        /// <summary>
        /// Last query text synced with the model, so the editing callback writes only when the text
        /// has really changed.
        /// </summary>
        private string viewQuery;
        private string viewDocumentation;

        public DataSetEditor(DataSet dataSet)
            : base(dataSet) {
            InitializeComponent();
            this.dataSet = dataSet;

            // Only one of these can be the data set's current source; the other is a new object
            // bound to this data set, ready for a later radio switch.
            JavaSource = dataSet.Source as JavaDataSetSource ?? new JavaDataSetSource(dataSet);
            OqlSource = dataSet.Source as OqlDataSetSource ?? new OqlDataSetSource(dataSet);
            
            viewDocumentation = dataSet.Documentation;
            // Concatenating with an empty string turns a null query into "" rather than null.
            viewQuery = OqlSource.Query + "";

            // Re-parses and stores the query only when the box text differs from the cached view,
            // then updates the cache so identical text is not parsed again.
            RegisterEditingControl(txtQuery, delegate {
                if (viewQuery != txtQuery.Text) {
                    viewQuery = txtQuery.Text;
                    OqlSource.Query = OqlQuery.FromString(txtQuery.Text);
                }
            });
            RegisterEditingControl(txtDocumentation, delegate {
                if (viewDocumentation != txtDocumentation.Text) {
                    viewDocumentation = txtDocumentation.Text;
                    dataSet.Documentation = txtDocumentation.Text;
                }
            });

            // Must run before RebuildContents, which calls grdColumns.Rebuild when the source is a
            // Java action.
            InitColumnGrid();
            RebuildContents();
        }

        private void InitColumnGrid() {
            // The supplier returns an empty sequence while JavaSource is null.
            grdColumns.Init<DataSetColumn>(() => JavaSource == null ? Enumerable.Empty<DataSetColumn>() : JavaSource.Columns, config => {
                config.AddTextColumn("Name", 10, c => c.Name);
                config.AddTextColumn("Type", 20, c => c.Type.ToString());
                config.AddToolAddButton(AddColumn);
                config.AddToolEditButton(EditColumn);
                config.AddToolDeleteButton(DeleteColumn).Caption("Delete column");
            });
        }
		
		/// <summary>
		/// Each source field keeps its previous object unless the data set's current source is of
		/// that type, so the inactive source survives a rebuild.
		/// </summary>
		public override void RebuildContents() {
            viewDocumentation = txtDocumentation.Text = dataSet.Documentation;

            JavaSource = dataSet.Source as JavaDataSetSource ?? JavaSource;
            OqlSource = dataSet.Source as OqlDataSetSource ?? OqlSource;

            if (dataSet.Source is OqlDataSetSource) {
                radOqlQuery.Checked = true;
                // The language is built from the source's query context before the query text is
                // loaded into the editor.
                RefreshQueryContext();
                viewQuery = txtQuery.Text = OqlSource.Query == null ? "" : OqlSource.Query.ToString();
                chkIgnoreErrors.Checked = OqlSource.IgnoreErrorsInQuery;
            }
            if (dataSet.Source is JavaDataSetSource) {
                radJavaAction.Checked = true;
                grdColumns.Rebuild();
            }

            chkIgnoreErrors.Visible = ModelerGui.Instance.IncludeExperimentalFeatures;

            InitParametersGrid();
        }

        /// <summary>
        /// Re-initialised after every source switch because the infer button is added only while
        /// the OQL radio is checked.
        /// </summary>
        private void InitParametersGrid() {
            grdParameters.Init<DataSetParameter>(
                () => dataSet.Parameters,
                c => {
                    c.AddTextColumn("Name", 50, p => p.Name);
                    c.AddTextColumn("Type", 50, p => p.Type.ToString());
                    c.AddToolAddButton(AddParameter);
                    c.AddToolEditButton(EditParameter);
                    c.AddToolDeleteButton(DeleteParameter);
					
					if(radOqlQuery.Checked)
						c.AddToolCustomButton("Get parameters from query", x => InferParameters()).Image(inferParametersIcon);
            	}
            );
        }

        /// <summary>
        /// Built before the dialog opens, added only if the dialog returns OK; on cancel the method
        /// returns null.
        /// </summary>
        private DataSetColumn AddColumn() {
            DataSetColumn column = new DataSetColumn(JavaSource);
            UndoManager.Do(column, "add data set column", () => {
                if (EditColumn(column, true)) {
                    JavaSource.Columns.Add(column);
                } else {
                    column = null;
                }
            });
            return column;
        }

        private void EditColumn(object obj) {
            UndoManager.Do(dataSet, "edit data set column", () => EditColumn((DataSetColumn)obj, false));
        }

        /// <summary>
        /// True only when the dialog closes with OK.
        /// </summary>
        private bool EditColumn(DataSetColumn column, bool isNew) {
            using (DataSetColumnForm form = new DataSetColumnForm(column, isNew)) {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        private void DeleteColumn(object obj) {
            JavaSource.Columns.Remove((DataSetColumn)obj);
        }

        private JavaDataSetSource JavaSource { get; set; }
		
		/// <summary>
		/// Refreshes the query context after adding, so the editor's language includes the new
		/// parameter.
		/// </summary>
		private DataSetParameter AddParameter() {
			DataSetParameter parameter = new DataSetParameter(dataSet);
			UndoManager.Do(dataSet, "add parameter", () => {
				if (EditParameter(parameter, true)) {
					dataSet.Parameters.Add(parameter);
					RefreshQueryContext();
				} else {
					parameter = null;
				}
			});
			return parameter;
		}

        public override string TabTitle {
            get { return GetDocumentTabTitle(dataSet); }
        }

        /// <summary>
        /// The context is refreshed whether or not the dialog was confirmed, and the dialog result
        /// is handed back to TransactionDo.
        /// </summary>
        private void EditParameter(object obj) {
            UndoManager.TransactionDo(dataSet, "change parameter", () => {
                var startResult = EditParameter((DataSetParameter)obj, false);
                RefreshQueryContext();
                return startResult;
            });
        }

        private bool EditParameter(DataSetParameter parameter, bool isNew) {
            using (DataSetParameterForm form = new DataSetParameterForm(parameter, isNew)) {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        private void DeleteParameter(object obj) {
			dataSet.Parameters.Remove((DataSetParameter)obj);
            
			RefreshQueryContext();
        }
		
		/// <summary>
		/// Parses the editor's current text, not the stored query. Only names with no existing
		/// parameter are added, so existing types stay. For example, a query using a and b on a
		/// data set that has a adds only b, with its inferred type. If parsing yields null nothing
		/// is added, but the context is still refreshed.
		/// </summary>
		private void InferParameters() {
			OqlQuery q = OqlQuery.FromString(txtQuery.Text);
			if(q != null) {
				Dictionary<string, DataType> inferredParameters = q.InferParameters();
				foreach(var parameterName in inferredParameters.Keys) {
					if(dataSet.FindParameter(parameterName) == null) {
						dataSet.Parameters.Add(new DataSetParameter(dataSet, parameterName, inferredParameters[parameterName]));
					}
				}
			}
			RefreshQueryContext();
		}

        private void RefreshQueryContext() {
            txtQuery.SetLanguage(new OqlQueryLanguage(OqlSource.GetOqlQueryContext()));
        }

		private static readonly Image inferParametersIcon = Resources.oqlQuery;

        private OqlDataSetSource OqlSource { get; set; }

        public override void Shown() {
            if (radOqlQuery.Checked)
                txtQuery.Focus();
        }

        /// <summary>
        /// Both radio buttons share this handler and the one being unchecked fires too; the early
        /// return makes the work run once per switch.
        /// </summary>
        private void radSource_CheckedChanged(object sender, EventArgs e) {
            if (!((RadioButton)sender).Checked)
                return;

            if (radOqlQuery.Checked) {
                // Assigns only when the source actually differs.
                if (dataSet.Source != OqlSource) {
                    dataSet.Source = OqlSource;
                }

                txtQuery.Visible = true;
                grdColumns.Visible = false;

                chkIgnoreErrors.Visible = ModelerGui.Instance.IncludeExperimentalFeatures;

            } else if (radJavaAction.Checked) {
                if (dataSet.Source != JavaSource) {
                    dataSet.Source = JavaSource;
                }

                txtQuery.Visible = false;
                grdColumns.Visible = true;

                chkIgnoreErrors.Visible = false;
            }

            InitParametersGrid();
        }

        /// <summary>
        /// Writes the flag to the OQL source object, which stays in the field even while the Java
        /// source is active.
        /// </summary>
        private void chkIgnoreErrors_CheckedChanged(object sender, EventArgs e) {
            OqlSource.IgnoreErrorsInQuery = chkIgnoreErrors.Checked;
        }
    }
}
