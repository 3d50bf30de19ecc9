/*
 * Value type describing where a new app comes from: blank, the default value also exposed as
 * Blank, or an App Store app built by ForApp. AppId and AppZenranixVersion throw
 * InvalidOperationException for blank templates, so callers check IsAppStoreTemplate first.
 */
using System;

namespace Zenranix.Modeler.WindowsGui.ProjectManagement {
    public struct AppTemplate {
        /// <summary>
        /// Never assigned, so it holds the default struct value, with isAppStoreTemplate false,
        /// which makes it a blank template.
        /// </summary>
        public static readonly AppTemplate Blank;

        private readonly bool isAppStoreTemplate;
        private readonly string appId;
        private readonly string appZenranixVersion;
        private readonly string templateTypeName;

        public static AppTemplate ForApp(string appId, string appZenranixVersion, string templateTypeName) {
            return new AppTemplate(true, appId, appZenranixVersion, templateTypeName);
        }

        private AppTemplate(bool isAppStoreTemplate, string appId, string appZenranixVersion, string templateTypeName) {
            this.isAppStoreTemplate = isAppStoreTemplate;
            this.appId = appId;
            this.appZenranixVersion = appZenranixVersion;
            this.templateTypeName = templateTypeName;
        }

        public bool IsBlankTemplate { get { return !isAppStoreTemplate; } }
        public bool IsAppStoreTemplate { get { return isAppStoreTemplate; } }

        public string AppId {
            get {
                if (!IsAppStoreTemplate) {
                    throw new InvalidOperationException();
                }
                return appId;
            }
        }

        public string AppZenranixVersion {
            get {
                if (!IsAppStoreTemplate) {
                    throw new InvalidOperationException();
                }
                return appZenranixVersion;
            }
        }

        public string TemplateTypeName {
            // Blank templates report the fixed name "blank theme" instead of throwing.
            get { return IsAppStoreTemplate ? templateTypeName : "blank theme"; }
        }
    }
}
