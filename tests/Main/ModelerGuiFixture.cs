using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// The program's GUI core, made as the program's start makes it (new ModelerGui), with a main
    /// form that answers what the editors, the Properties view and the project updates ask of it:
    /// the active editor is the one a test gives, the edit buttons' states are kept, the dock
    /// controls are the program's own. The core the other tests use comes back on Dispose.
    /// </summary>
    public sealed class ModelerGuiFixture : IDisposable
    {
        private static readonly FieldInfo instance = typeof(ModelerCore).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        private readonly object core;

        public ModelerGuiFixture()
        {
            ModelerCoreFixture.Start();
            core = instance.GetValue(null);
            // The program's start makes the product folder (the logs go there) before it reads the
            // settings from it.
            Directory.CreateDirectory(ModelerSettingsManager.SettingsDir);
            ObjectPainter.Init();
            Gui = new ModelerGui();
            MainForm = new MainFormDouble();
            Gui.SetMainForm((IMainForm)MainForm.GetTransparentProxy());
        }

        public ModelerGui Gui { get; private set; }

        public MainFormDouble MainForm { get; private set; }

        public void Dispose()
        {
            instance.SetValue(null, core);
        }
    }

    /// <summary>
    /// The main form as a running program's core sees it, with one editor open; it holds the dock
    /// controls (IDockControlContainer) as the main form does.
    /// </summary>
    public sealed class MainFormDouble : RealProxy, IRemotingTypeInfo
    {
        private readonly PropertiesControl propertiesControl = new PropertiesControl();
        private readonly DocumentationControl documentationControl = new DocumentationControl();
        private readonly ConnectorControl connectorControl = new ConnectorControl();

        public MainFormDouble() : base(typeof(IMainForm))
        {
            foreach (ModelerDockControl dock in new ModelerDockControl[] { propertiesControl, documentationControl, connectorControl })
                dock.Init((IDockControlContainer)GetTransparentProxy());
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType == typeof(IMainForm) || fromType == typeof(IDockControlContainer);
        }

        /// <summary>The active tab's editor.</summary>
        public TabbedEditorControl ActiveEditor { get; set; }

        /// <summary>What UpdateCopyPasteButtons was last given: cut, copy, paste, delete.</summary>
        public bool[] CopyPasteButtons { get; private set; }

        public PropertiesControl PropertiesControl
        {
            get { return propertiesControl; }
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
            object answer = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
            var editors = ActiveEditor == null ? new List<TabbedEditorControl>() : new List<TabbedEditorControl> { ActiveEditor };
            switch (call.MethodName)
            {
                case "GetActiveTab":
                case "GetActiveTabbedEditorControl":
                    answer = ActiveEditor;
                    break;
                case "GetTabbedControls":
                    answer = editors.Cast<TabbedControl>().ToList();
                    break;
                case "GetTabbedEditorControls":
                    answer = editors;
                    break;
                case "UpdateCopyPasteButtons":
                    CopyPasteButtons = call.Args.Cast<bool>().ToArray();
                    break;
                case "get_PropertiesControl":
                    answer = propertiesControl;
                    break;
                case "get_DocumentationControl":
                    answer = documentationControl;
                    break;
                case "get_ConnectorControl":
                    answer = connectorControl;
                    break;
                case "Execute":
                    ((Action)call.Args[0])();
                    break;
            }
            return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
        }
    }
}
