/*
 * Holds the project's list of system texts and keeps it aligned with the texts registered by
 * plugin providers. The static constructor fills a shared dictionary from every
 * ISystemTextProvider once. FixSystemTexts then adds a SystemText for each registered key the
 * project lacks and drops entries whose keys are no longer registered. Check and FindByKey walk
 * the per-project list, and the properties panel is given a form with no controls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Texts
{
    [ModelClass("Texts", "SystemTextCollection")]
    public class SystemTextCollection : ProjectDocument, IHasCheck, ICustomPropertiesProvider
    {
        #region Model state

        private readonly List<SystemText> systemTexts;
        [Browsable(false)]
        [ModelProperty("SystemTexts", RetentionType.Identity)]
        public List<SystemText> SystemTexts
        {
            get { return systemTexts; }
        }
        #endregion

        #region Constructor
        public SystemTextCollection(IProject container)
            : base(container)
        {
            this.systemTexts = new List<SystemText>();
        }
        #endregion
        

        private static readonly Dictionary<string, SystemTextInfo> allSystemTexts;
        internal static Dictionary<string, SystemTextInfo> AllSystemTexts
        {
            get { return allSystemTexts; }
        }

        static SystemTextCollection()
        {
            // Read system texts
            allSystemTexts = new Dictionary<string, SystemTextInfo>();
            foreach (ISystemTextProvider provider in PluginBase<SystemTextRegistry>.Instance.Providers)
            {
                // Dictionary.Add throws ArgumentException if the same key is registered twice, by
                // two providers or by one, and that exception would surface from this static
                // constructor.
                provider.RegisterTexts((k, v) => allSystemTexts.Add(k, v));
            }
        }

        public Text FindByKey(string internalKey)
        {
            // Linear scan; returns the Text of the first match, or null if no system text has that
            // key.
            foreach (var systemText in systemTexts)
                if (systemText.InternalKey == internalKey)
                    return systemText.TextText;
            return null;
        }

        public bool FixSystemTexts()
        {
            bool modified = false;
            foreach (var kvpair in allSystemTexts)
            {
                var key = kvpair.Key;
                var item = kvpair.Value;
                
                bool found = false;

                // Linear search for the key; with k registered keys and n project texts this pass
                // costs up to k·n comparisons.
                foreach (var systemText in systemTexts)
                {
                    if (systemText.InternalKey == key)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // Missing entries are created with the registered English and Dutch defaults.
                    var st = new SystemText(this, key, item);
                    systemTexts.Add(st);
                    modified = true;
                }
            }

            // Second pass removes texts whose key is no longer registered; i-- after RemoveAt
            // keeps the loop at the same index, which now holds the next element. With keys [a, x,
            // b] and x unregistered, i=1 removes x, drops to 0, then the increment returns to 1,
            // where b now sits.
            for (var i= 0; i < systemTexts.Count; i++)
                if (!allSystemTexts.ContainsKey(systemTexts[i].InternalKey))
                {
                    systemTexts.RemoveAt(i--);
                    modified = true;
                }

            // True if the first pass added or the second pass removed anything.
            return modified;
        }

        public void Check(Problems problems)
        {
            foreach (var systemText in this.systemTexts)
            {
                systemText.Check(problems);
            }
        }

        public override string GetHelpPageName()
        {
            return "System+Texts";
        }


        public ICustomTypeDescriptor GetCustomProperties()
        {
            // Gives the properties panel a form spec with an empty title and no controls.
            return DockControls.PropertiesControl.GetCustomTypeDescriptor(new EmptyFormSpec(), this);
        }

        private class EmptyFormSpec : Utility.UIFramework.Forms.DefaultFormSpec
        {
            public override string Title
            {
                get { return ""; }
            }

            public override void CollectControls(Utility.Forms.IGroup grp, Utility.UIFramework.Forms.IUIFrameworkForm uiForm)
            {
            }
        }
    }
}
