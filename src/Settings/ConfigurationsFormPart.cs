/*
 * Builds the configurations section of a settings form: an explanatory label plus a resizable grid
 * of the project's server configurations with new, edit, delete, duplicate and make-active
 * actions. The active configuration is tracked in a local field, and it reaches the project
 * settings and the per-user modeler settings only when BeforeCommit runs. Creating, editing and
 * duplicating all go through one dialog helper that wraps the form in an undo transaction.
 */
using System;
using System.Drawing;
using System.Linq;

using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Common;
using System.Collections.Generic;

namespace Zenranix.Modeler.Settings
{
    public class ConfigurationsFormPart
    {
        private static readonly Image activeIcon = Resources.check;
        private static readonly Bitmap duplicateIcon = Resources.Copy;
        private readonly IProjectSettings settings;

        /// <summary>
        /// Pending active choice, seeded from the settings. It drives the Active column icon, and
        /// every create, edit, duplicate or make-active action overwrites it.
        /// </summary>
        private IServerConfiguration activeConfiguration;

        public ConfigurationsFormPart(IProjectSettings settings)
        {
            this.settings = settings;
            activeConfiguration = settings.ActiveConfiguration;
        }

        public void CollectControls(IGroup group)
        {
            Utility.Forms.GroupBaseUtil.AddLabel(group,
                "Configurations contain database and server settings. Any number of configurations can be defined. "
                + "The active configuration is user specific and can also be changed through the Run menu. A configuration is used "
                + "when running locally from the Modeler or from Eclipse.", 0);

            Utility.Forms.GroupBaseUtil.AddGrid<IServerConfiguration>(group, "Configurations", () => settings.Configurations, InitGrid, 160)
                .Resizable(true);
        }

        private void InitGrid(GridConfig<IServerConfiguration> config)
        {
            // Reference comparison, so only the instance held in activeConfiguration shows the
            // check icon.
            config.AddImageColumn("Active", 60, c => c == activeConfiguration ? activeIcon : null)
                .FixedWidth(true);
            config.AddTextColumn("Configuration name", 10, c => c.Name)
                .Sort(true);
            config.AddTextColumn("Database type", 10, c => EnumUtil.GetCaption(c.DatabaseType));
            config.AddTextColumn("Application root URL", 10, c => c.ApplicationRootUrl);

            config.AddToolNewButton(CreateConfiguration);
            config.AddToolEditButton(EditConfiguration);
            config.AddToolDeleteButton(DeleteConfiguration);

            config.AddToolSeparator();

            // Indexing configs[0] relies on the Enabled rule below, which allows the action only
            // when exactly one row is selected.
            config.AddToolCustomButton("Duplicate", configs => DuplicateConfiguration(configs[0]))
                .Image(duplicateIcon)
                .Enabled(configs => Result.Conditional(configs.Count == 1, "please select exactly one configuration"));

            config.AddToolCustomButton("Make active", configs => MakeActive(configs[0]))
                .Image(activeIcon)
                .Enabled(configs => Result.Conditional(configs.Count == 1, "please select exactly one configuration"));
        }

        private void MakeActive(IServerConfiguration config)
        {
            activeConfiguration = config;
        }

        private ServerConfiguration CreateConfiguration()
        {
            // Names of all existing configurations. A unique default name is picked
            // case-insensitively from these, and the same set goes to the dialog.
            var names = settings.Configurations.Select(c => c.Name).ToSet();
            var name = StringUtil.GetUniqueNameIgnoreCase("Configuration", names);
            var config = new ServerConfiguration(settings, name);

            // If the dialog is cancelled, nothing is added and null is returned.
            if (!EditConfiguration("New", config, names))
                return null;

            settings.AddConfiguration(config);
            activeConfiguration = config;
            return config;
        }

        private void EditConfiguration(IServerConfiguration config)
        {
            // Leaves out the edited configuration so that its own current name does not count as
            // taken.
            var names = settings.Configurations.Where(c => c != config).Select(c => c.Name).ToSet();
            if (EditConfiguration("Edit", config, names))
            {
                activeConfiguration = config;
            }
        }
        
        private bool EditConfiguration(string verb, IServerConfiguration config, HashSet<string> scopeNames)
        {
            // The undo manager is enabled only while the dialog transaction runs. The finally
            // block disables it again even if the dialog throws.
            settings.UndoManager.Enabled = true;
            try
            {
                return UndoManager.TransactionDo(config, "edit configuration", (() => new EditConfigurationForm(config, scopeNames).ShowDialog(verb)));
            }
            finally
            {
                settings.UndoManager.Enabled = false;
            }
        }

        private void DeleteConfiguration(IServerConfiguration config)
        {
            // Refusing to delete the last configuration means a configuration always remains that
            // the active selection can fall back to.
            if (settings.Configurations.Count == 1)
            {
                Dialogs.Info("You cannot delete the last configuration.");
                return;
            }

            settings.RemoveConfiguration(config);

            // If the active configuration was removed, the active choice falls back to the first
            // remaining one.
            if (activeConfiguration == config)
                activeConfiguration = settings.Configurations[0];
        }

        private void DuplicateConfiguration(IServerConfiguration original)
        {
            var names = settings.Configurations.Select(c => c.Name).ToSet();
            var name = StringUtil.GetUniqueNameIgnoreCase(original.Name, names);

            // The copy is named and edited before it is added, so a cancelled dialog discards it.
            var copy = Replicator.MakeCopy(original, settings);
            copy.Name = name;

            if (EditConfiguration("New", copy, names))
            {
                settings.AddConfiguration(copy);
                activeConfiguration = copy;
            }
        }

        public bool BeforeCommit()
        {
            settings.ActiveConfiguration = activeConfiguration;
            // Records the active configuration's ID in the modeler settings, keyed by the
            // project's file path.
            ModelerGui.Instance.Settings.SetActiveConfigurationID(settings.GetProject().FilePath, activeConfiguration.ID.ToString());

            foreach (var config in settings.Configurations)
            {
                // HSQLDB configurations have their URL, user name and password cleared to empty
                // strings. Integrated security is switched off for every type except SQL Server.
                if (config.DatabaseType == DatabaseType.Hsqldb)
                    config.DatabaseUrl = config.DatabaseUserName = config.DatabasePassword = "";

                if (config.DatabaseType != DatabaseType.SqlServer)
                {
                    config.DatabaseUseIntegratedSecurity = false;
                }
            }

            return true;
        }
    }
}
