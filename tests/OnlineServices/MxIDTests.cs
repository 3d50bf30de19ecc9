/*
 * Signs in through MxID.EnsureSignedIn with the real sign-in dialog while a background thread acts
 * as the user. The thread polls Application.OpenForms, types queued passwords into the dialog and
 * clicks Sign In, and clicks OK on each message form after recording its labels. ModelerCore's
 * static instance field is swapped by reflection for a partly built ModelerGui and restored in
 * finally. The order matters: StandIn listening, the gui installed, the user thread running,
 * EnsureSignedIn, then the thread aborted before the assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MxIDIntegration;

namespace Zenranix.Modeler.Tests.OnlineServices
{
    // Signing in through the program's sign-in connector and dialog against the stand-in: a wrong
    // password is refused with the program's message and the dialog stays open; the known user's
    // password signs in, is kept by the connector and raises UserSignedIn.
    public class MxIDTests
    {
        /// <summary>The main form's Execute, run at once; the connector needs no other member.</summary>
        private sealed class InlineMainForm : RealProxy
        {
            /// <summary>
            /// Passing IMainForm makes GetTransparentProxy return an object that casts to IMainForm
            /// and routes every call on it to Invoke.
            /// </summary>
            public InlineMainForm() : base(typeof(IMainForm))
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Any member other than Execute throws, so a call the test does not expect fails
                // at once.
                if (call.MethodName != "Execute")
                    throw new NotSupportedException(call.MethodName);
                ((Action)call.Args[0])();
                // A null return value with no out arguments completes the call as a void method.
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>A ModelerGui with only the settings, the main form and the planning connector that MxID reads.</summary>
        private static ModelerGui Gui()
        {
            // No constructor runs, so every field stays null or default until SetField fills the
            // three that sign-in reads.
            var gui = (ModelerGui)FormatterServices.GetUninitializedObject(typeof(ModelerGui));
            // The true argument lets Activator use a non-public parameterless constructor.
            var settings = (ModelerSettings)Activator.CreateInstance(typeof(ModelerSettings), true);
            // The remembered user name is the one StandIn accepts, so the dialog opens with it and
            // only the password has to be typed.
            settings.MxIDUserName = StandIn.UserName;
            SetField(typeof(ModelerGui), gui, "settings", settings);
            SetField(typeof(ModelerGui), gui, "mainForm", new InlineMainForm().GetTransparentProxy());
            SetField(typeof(ModelerGui), gui, "sprintrConnector", new Sprintr.SprintrConnectorImpl(new MxID(DtapEnvironment.P), DtapEnvironment.P));
            return gui;
        }

        private static void SetField(Type type, object target, string name, object value)
        {
            // Looks up a non-public field by its exact name; a wrong name makes GetField return
            // null and SetValue throw.
            type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// Answers the dialogs as a user would: types the next password into the sign-in dialog and
        /// presses Sign In, and presses OK on a message, whose text it keeps.
        /// </summary>
        private static Thread User(Queue<string> passwords, List<string> messages)
        {
            var thread = new Thread(() =>
            {
                // Records each message form once, so a form still listed on a later poll is
                // neither counted nor clicked again.
                var handled = new HashSet<Form>();
                while (true)
                {
                    Thread.Sleep(200);
                    // ToList takes a snapshot, so forms that open or close during the loop do not
                    // break the enumeration.
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Invoke needs a created window handle, and a form that is not yet shown
                        // cannot be answered.
                        if (!form.Visible || !form.IsHandleCreated)
                            continue;
                        if (form is SignInForm)
                        {
                            form.Invoke((Action)(() =>
                            {
                                var password = form.Controls.OfType<TextBox>().Single(t => t.UseSystemPasswordChar);
                                // A box is filled only while it is empty. After "wrong", the
                                // dialog clears the box, so the second queued password goes in on
                                // a later poll; once the queue is empty nothing more is typed.
                                if (password.Text == "" && passwords.Count > 0)
                                {
                                    password.Text = passwords.Dequeue();
                                    // BeginInvoke queues the click to run after this Invoke
                                    // returns, so the poll loop is not held up while sign-in runs
                                    // and opens its message.
                                    form.BeginInvoke((Action)(() => form.Controls.OfType<Button>().Single(b => b.Text == "Sign In").PerformClick()));
                                }
                            }));
                        }
                        else if (form.GetType().Name == "MessageForm" && handled.Add(form))
                        {
                            form.Invoke((Action)(() =>
                            {
                                // The labels are joined with newlines; the test expects one
                                // message, taken from those labels.
                                messages.Add(string.Join("\n", form.Controls.OfType<Label>().Select(l => l.Text)));
                                form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                            }));
                        }
                    }
                }
            }) { IsBackground = true };
            // IsBackground lets the process exit even though this loop never ends on its own.
            thread.Start();
            // The thread is returned so the test can abort it once sign-in is done.
            return thread;
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheProgramsMessageAndTheKnownUserSignsIn()
        {
            // The current value is kept so that finally can put it back for the other tests.
            var instance = typeof(ModelerCore).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            var core = instance.GetValue(null);
            using (new StandIn(true))
            {
                // MxID reaches the gui through this static field, so the partly built ModelerGui
                // must be installed before EnsureSignedIn.
                instance.SetValue(null, Gui());
                try
                {
                    var mxid = new MxID(DtapEnvironment.P);
                    var signedIn = 0;
                    mxid.UserSignedIn += () => signedIn++;
                    var messages = new List<string>();
                    var user = User(new Queue<string>(new[] { "wrong", StandIn.Password }), messages);

                    // Blocks until the dialog closes; true means the dialog ended signed in.
                    Assert.True(mxid.EnsureSignedIn(false));
                    user.Abort();

                    // Exactly one message, raised by the wrong password; the sign-in with the
                    // right password shows none.
                    Assert.Equal(new[] { "The user name or password is incorrect." }, messages);
                    Assert.Equal(StandIn.UserName, mxid.UserName);
                    Assert.Equal(StandIn.Password, mxid.Password);
                    // UserSignedIn fires once, for the successful attempt only.
                    Assert.Equal(1, signedIn);
                }
                finally
                {
                    instance.SetValue(null, core);
                }
            }
        }
    }
}
