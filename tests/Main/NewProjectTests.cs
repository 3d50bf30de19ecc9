/*
 * Drives File > New Project through its dialogs, with a Windows Forms timer acting as the user.
 * Before the run, the core's static instance is swapped for a ModelerGui copy and the shell
 * container for a proxy that reports a signed-in user. The timer's ticks run only while messages
 * are pumped, so they act from within the dialogs that NewProject shows. Each tick notes what a
 * page shows, then moves it on. The finally block puts back the core and the container before any
 * assert, so later tests get the originals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDConnector;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Tests.OnlineServices;
using Zenranix.Modeler.Tests.XPathConstraints;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Tests.Main
{
    public class NewProjectTests
    {
        /// <summary>Answers a call of the interface by its member's name: the stand-in's user is signed in.</summary>
        private sealed class Answers : RealProxy
        {
            public Answers(Type type) : base(type)
            {
            }

            /// <summary>
            /// Each call is answered by its member's name. get_MxID returns another proxy of the
            /// same kind, so calls made through it are answered here too. Any other member gets
            /// null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object answer = call.MethodName == "get_MxID" ? new Answers(typeof(IMxIDConnector)).GetTransparentProxy()
                    : call.MethodName == "get_IsUserSignedIn" ? (object)true
                    : call.MethodName == "get_UserName" ? StandIn.UserName
                    : call.MethodName == "get_Password" ? StandIn.Password : null;
                // No out arguments (null, 0); the call's own context goes back with the result.
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// File > New Project (ProjectCreator.NewProject), signed in while the App Store has two layouts: the first page
        /// asks for no sign-in and shows each layout choice in full, the settings page grows to show the project folder, and a local project in a folder that
        /// holds a file is refused with the program's message and creates nothing there.
        /// </summary>
        [Fact]
        public void NewAppSignedInShowsItsSettingsAndRefusesAFolderThatIsNotEmpty()
        {
            ModelerCoreFixture.Start();
            string folder = Path.Combine(Path.GetTempPath(), "new-project-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "mine");
            var instance = typeof(ModelerCore).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            object core = instance.GetValue(null);
            IWindowsShellContainer container = WindowsModeler.Container;
            // The running core (its plug-ins) as a ModelerGui with settings, as the program has it.
            var gui = (ModelerGui)FormatterServices.GetUninitializedObject(typeof(ModelerGui));
            foreach (FieldInfo field in typeof(ModelerCore).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(gui, field.GetValue(core));
            // True lets Activator use a non-public constructor.
            var settings = (ModelerSettings)Activator.CreateInstance(typeof(ModelerSettings), true);
            settings.DefaultProjectsDirectory = Path.GetTempPath();
            typeof(ModelerGui).GetField("settings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gui, settings);
            // From here, code that reads the core's static instance gets the gui.
            instance.SetValue(null, gui);
            WindowsModeler.Init((IWindowsShellContainer)new Answers(typeof(IWindowsShellContainer)).GetTransparentProxy());
            var errors = new List<string>();
            var signInAsked = false;
            var folderShown = false;
            var layoutsShown = new List<string>();
            try
            {
                using (var user = new Timer { Interval = 100 })
                {
                    user.Tick += (s, e) =>
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                        {
                            List<Control> controls = XPathConstraintTests.AllControls(form).ToList();
                            if (form.Text == "Create New App")
                            {
                                signInAsked = controls.OfType<Label>().Any(l => l.Text.StartsWith("Sign in"));
                                // Only radio buttons whose bottom lies within their parent's
                                // client area count. A layout choice that is cut off is left out,
                                // and the later assert then fails.
                                layoutsShown = controls.OfType<RadioButton>().Where(r => r.Bottom <= r.Parent.ClientSize.Height).Select(r => r.Text).ToList();
                                controls.OfType<Button>().Single(b => b.Text == "&Change Settings").PerformClick();
                            }
                            else if (form.Text == "App Settings" && controls.OfType<RadioButton>().Any(r => r.Text == "No" && !r.Checked))
                            {
                                // Single throws unless the page has exactly one text box, the
                                // project folder.
                                TextBox folderBox = controls.OfType<TextBox>().Single();
                                Button create = controls.OfType<Button>().Single(b => b.Text == "Create &App");
                                // Screen coordinates compare controls that sit in different
                                // containers. The box's bottom must lie above the button's top.
                                folderShown = folderBox.RectangleToScreen(folderBox.ClientRectangle).Bottom < create.RectangleToScreen(create.ClientRectangle).Top;
                                // Once No is checked, this branch's condition fails, so later
                                // ticks don't act on the page again while it stays open.
                                controls.OfType<RadioButton>().Single(r => r.Text == "No").Checked = true;
                                folderBox.Text = folder;
                                create.PerformClick();
                            }
                            else if (form.Text == "Error")
                            {
                                // The error box is expected to hold a single label, its message.
                                errors.Add(controls.OfType<Label>().Single().Text);
                                controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                            }
                        }
                    };
                    user.Start();

                    using (var service = new StandIn(true))
                    {
                        foreach (string layout in new[] { "Blue", "Green" })
                        {
                            // Each layout is a package plus a JSON file giving its name and type.
                            // With Blank, the first page must show three choices.
                            File.WriteAllText(Path.Combine(service.AppStoreFolder, layout + ".mpk"), "layout package");
                            File.WriteAllText(Path.Combine(service.AppStoreFolder, layout + ".json"), "{\"Name\": \"" + layout + "\", \"Type\": \"MyFirstApp\"}");
                        }
                        ProjectCreator.NewProject();
                    }
                }
            }
            finally
            {
                instance.SetValue(null, core);
                WindowsModeler.Init(container);
            }
            // The entries are read before the folder is deleted. The asserts then run after the
            // cleanup, so a failing test leaves no folder behind.
            string[] entries = Directory.GetFileSystemEntries(folder);
            Directory.Delete(folder, true);
            Assert.False(signInAsked);
            Assert.Equal(new[] { "Blank", "Blue", "Green" }, layoutsShown.OrderBy(l => l));
            Assert.True(folderShown);
            // Exactly one error is expected. A second refusal or another error box would fail this
            // assert.
            Assert.Equal(new[] { "The directory '" + folder + "' is not empty. Please select an empty directory." }, errors);
            // Only the file written at the start may remain, so the refused project created
            // nothing in the folder.
            Assert.Equal(new[] { Path.Combine(folder, "notes.txt") }, entries);
        }
    }
}
