/*
 * Supplies the Core entry of the developer menu, found through the IDevMenuProvider export.
 * CreateItems yields one parent item whose children are built by CreateSubItems through the
 * DevMenuPlugin factory helpers, and each child runs an action here or in another subsystem. The
 * metamodel export chains SaveJsonMetamodel, WriteType and WriteProperty over one JsonTextWriter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Projects.ConversionWizard;
using Zenranix.Modeler.Runtime;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Utility;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Main
{
		[Export(typeof (IDevMenuProvider))]
		internal class CoreDevMenuProvider : IDevMenuProvider
		{
				public IEnumerable<ToolStripItem> CreateItems()
				{
						// ToArray runs the whole sub-item iterator at once, so all children exist
						// when the parent is built.
						yield return
								new ToolStripMenuItem
										(
										"Core",
										null,
										CreateSubItems().ToArray()
										);
				}

				static IEnumerable<ToolStripItem> CreateSubItems()
				{
						yield return DevMenuPlugin.CreateItem("Generate Core Runtime model classes", Keys.None,
								GenerateJavaModelClasses);
						yield return DevMenuPlugin.CreateItem("Save metamodel in JSON", Keys.None, SaveJsonMetamodel);
						yield return DevMenuPlugin.CreateItem("Jorin Size™", Keys.None, JorinSize);
						yield return DevMenuPlugin.CreateItem("Show settings dir", Keys.None, ShowSettingsDir);
						yield return DevMenuPlugin.CreateItem("Garbage collect", Keys.None, GC.Collect);
						yield return DevMenuPlugin.CreateItem("Throw exception", Keys.None, () => { throw new InvalidOperationException("Oh noes!"); });
						yield return DevMenuPlugin.CreateItem("Feedback", Keys.None, FeedbackForm.Show);
						// The lambda receives the item after its check state has flipped, so
						// profiling follows the shown tick.
						yield return DevMenuPlugin.CreateToggleableItem("Toggle profiling", i => Profiling.Enabled = i.Checked);
						yield return DevMenuPlugin.CreateItem("Deploy for Eclipse (Debug)", Keys.F6 | Keys.Control, DebugDeployer.DeployForEclipseDebug);
						yield return DevMenuPlugin.CreateItem("Conversion wizard", Keys.None, StartConversionWizard);
						yield return DevMenuPlugin.CreateItem("Download App Store modules", Keys.None, () => new DownloadFromAppstoreForm().ShowDialog());
				}

				private static void GenerateJavaModelClasses()
				{
						Dialogs.ProgressDo(true, false, info =>
						{
								// The output folder is given as a relative path four levels up
								// into runtime, passed together with the progress info.
								ModelGenerator.Generate(Database.TypeCache, @"..\..\..\..\runtime",
										Assembly.GetExecutingAssembly(), info);
						});
				}

				private static void SaveJsonMetamodel()
				{
						string file = Dialogs.SaveFile("Save JSON File", "JSON Files (*.json)|*.json", "metamodel.json");
						// A null file name ends the export without writing anything.
						if (file == null)
								return;

						// Sorting by qualified name gives the same key order on every export,
						// whatever order the cache returns.
						var cachedTypes = Database.TypeCache.GetAllTypes().OrderBy(ct => ct.Attribute.QualifiedName);

						var data = new StringBuilder();
						// The JSON is built in memory and written to disk only after the writer
						// closes, as one object keyed by qualified name, e.g. {"A.B": {"type":
						// "class", "properties": {"Name": {"type": "System.String"}}}}.
						using (var writer = new JsonTextWriter(new StringWriter(data)))
						{
								writer.Formatting = Formatting.Indented;
								writer.WriteStartObject();
								foreach (var cachedType in cachedTypes)
								{
										writer.WritePropertyName(cachedType.Attribute.QualifiedName);
										WriteType(writer, cachedType);
								}
								writer.WriteEndObject();
						}

						File.WriteAllText(file, data.ToString());
				}

				private static void WriteType(JsonWriter writer, CachedType type)
				{
						writer.WriteStartObject();
						// Interfaces are tested first because reflection also reports interfaces
						// as abstract, so this order decides the label.
						writer.WriteProperty("type", type.Type.IsInterface ? "interface" : type.Type.IsAbstract ? "abstract class" : "class");
						writer.WritePropertyName("properties");
						writer.WriteStartObject();
						foreach (var prop in type.GetProperties(StoragePropertyType.Normal, StorageMoment.Startup, false))
						{
								writer.WritePropertyName(prop.Attribute.Name);
								WriteProperty(writer, prop);
						}
						writer.WriteEndObject();
						writer.WriteEndObject();
				}

				private static void WriteProperty(JsonWriter writer, CachedProperty property)
				{
						writer.WriteStartObject();
						writer.WriteProperty("type", property.Property.PropertyType.FullName);
						writer.WriteEndObject();
				}

				private static void JorinSize()
				{
						// Setting the window back to Normal first makes the fixed 1280 by 768 size
						// apply to the visible window instead of a maximized one.
						var form = (Form) ModelerGui.Instance.MainForm;
						form.WindowState = FormWindowState.Normal;
						form.Size = new Size(1280, 768);
				}

				private static void ShowSettingsDir()
				{
						// GetDirectoryName can return null, so an empty string is passed instead.
						ProcessUtil.OpenOnDesktop(Path.GetDirectoryName(ModelerSettingsManager.SettingsFilePath) ?? "");
				}

			private static void StartConversionWizard()
			{
				ConversionWizardStarter.Start(ModelerGui.Instance.Project, ConversionState.Start, false);
			}
		}
}
