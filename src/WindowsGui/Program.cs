/*
 * Starts the desktop application and runs its main loop. Main hooks assembly resolution, sets up
 * logging, builds the UI, and runs the Windows Forms message pump only if startup returned a main
 * form. InitModeler configures Windows Forms and WPF on the one main thread and pins both to
 * en-US. It shows a splash window, checks the regional settings, and builds the dependency
 * container that supplies the main form. Startup exceptions are logged and shown in error dialogs.
 * Exceptions raised later on either UI stack go to ExceptionHandling.
 */
#region

using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.DIContainer;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Logging;
using TD.SandDock;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace Zenranix.Modeler.WindowsGui {
    public static class Program {
        private static ILogger logger = null;

        [STAThread]
        public static void Main() {
            // This hook is registered before logging or container setup, so assembly loads
            // triggered by those steps can already be redirected.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainOnAssemblyResolve;

            InitLogger();

            LoggerUtil.Info(logger, "Starting Zenranix Business Modeler {0}.", ModelerVersion.GetVersionText());

            // A null form means startup threw or the culture check failed. The message pump is
            // then skipped and Main goes straight to the stop log entry.
            Form mainForm = InitModeler();
            if (mainForm != null) {
                LoggerUtil.Info(logger, "The Modeler has successfully started.");

                // Start message pump
                System.Windows.Forms.Application.Run(mainForm);
            }

            LoggerUtil.Info(logger, "Stopped Zenranix Business Modeler {0}.", ModelerVersion.GetVersionText());
        }

        private static Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args) {
            // args.Name is a full assembly name such as "SharpSvn, Version=…, Culture=…,
            // PublicKeyToken=…". The first comma-separated part is the simple name.
            string[] parts = args.Name.Split(',');
            // Any simple name starting with "SharpSvn" matches. For example, "SharpSvn.UI" in a
            // 64-bit process loads x64\SharpSvn.UI.dll from the base directory.
            if (parts.Length > 0 && parts[0].StartsWith("SharpSvn")) {
                string fileName = string.Format("{0}.dll", parts[0]);
                string architectureFolder = (Environment.Is64BitProcess ? "x64" : "x86");
                return Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, architectureFolder, fileName));
            }
            else {
                // Other names are answered only from assemblies already loaded whose full name
                // matches exactly. Otherwise this returns null and the load fails as normal.
                return ((AppDomain)sender).GetAssemblies().FirstOrDefault(assembly => assembly.FullName == args.Name);
            }
        }

        private static void InitLogger() {
            // Register custom NLog items from this assembly.
            NLog.Config.ConfigurationItemFactory.Default.RegisterItemsFromAssembly(Assembly.GetExecutingAssembly());
            // The logger is fetched only after the custom items are registered, so a configuration
            // that refers to them can be read.
            logger = LogManager.GetCurrentClassLogger();
        }

        private static Form InitModeler() {
            Form mainForm = null;
            try {
                Thread.CurrentThread.Name = "MainThread";
                InitWindowsForms();
                InitWpf();

                // Create splash screen before loading the container
                SplashWindow splash = null;
                // InitWpf created the Application on this thread, so this dispatcher belongs to
                // the main thread. The splash is created and shown there before the slow container
                // build.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    splash = new SplashWindow(ModelerVersion.GetDisplayVersion());
                    splash.Show();
                }));

                if (!CheckCulture())
                    return null;

                IContainer container = CreateContainer();
                // Resolving the main form builds its object graph from the container. A type that
                // fails to load from a scanned assembly surfaces here as a
                // ReflectionTypeLoadException.
                mainForm = (Form)container.Resolve<IMainForm>();
                Dialogs.Init(mainForm);

                // Close the splash window after the application is fully loaded
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    splash.ForceClose();
                }));
            } catch (ReflectionTypeLoadException rtle) {
                LoggerUtil.ErrorException(logger, "A ReflectionTypeLoadException has occurred during modeler startup.", rtle);
                string exceptionMessage = rtle.ToString();
                // Each loader exception is appended after a separator line, so the error details
                // list every type that failed to load, not just the summary.
                foreach (var exception in rtle.LoaderExceptions) {
                    exceptionMessage += string.Format("\r\n\r\n--------------------------------\r\n\r\n{0}", exception);
                    LoggerUtil.ErrorException(logger, "LoaderException", exception);
                }
                Dialogs.Error("An unknown error has occurred during modeler startup. Please file a bug report containing the details of this error.", exceptionMessage);
            } catch (Exception e) {
                Dialogs.Error("An unknown error has occurred during modeler startup. Please file a bug report containing the details of this error.", e.ToString());
                LoggerUtil.ErrorException(logger, "An error has occurred during modeler startup.", e);
            }

            // This is still null unless every step above completed.
            return mainForm;
        }

        private static IContainer CreateContainer() {
            var componentProvider = new ModelerAssemblySource();
            var typesProvider = new AssemblyTypesProvider(componentProvider);
            var containerFactory = new ContainerFactory(typesProvider);
            var container = containerFactory.CreateContainer();

            // The same container is published to ServiceLocator, so code that does not get its
            // dependencies through constructors can still resolve them.
            ServiceLocator.Initialize(container);

            return container;
        }

        private static void InitWindowsForms() {
            // Activate SandDock
            SandDockManager.ActivateProduct("<SANDDOCK_LICENSE_KEY>");

            // Visual styles must be enabled before any control is created. InitGraphics, called
            // below, creates a control.
            System.Windows.Forms.Application.EnableVisualStyles();
            // Unhandled exceptions on the Windows Forms thread go to the shared handler instead of
            // the default error dialog.
            System.Windows.Forms.Application.ThreadException += ApplicationOnThreadException;

            // Windows Forms and WPF rely on the calling thread having an explicit culture, otherwise it will use
            // whatever culture the first window/control in the application uses. To prevent this from happening
            // and to have a single culture throughout the application regardless of user locale, explicitly
            // specify the culture here on the thread that Main runs on.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");

            InitTheme();
            InitGraphics();
        }

        private static void InitWpf() {
            // Only one WPF Application can exist per AppDomain, so a new one is created only if
            // none exists yet.
            if (Application.Current == null)
                new Application();
            Application.Current.DispatcherUnhandledException += ApplicationOnDispatcherUnhandledException;
            // The dispatcher thread is the main thread here, so this repeats the en-US setting in
            // case the Application already existed on another thread.
            Application.Current.Dispatcher.Thread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            Application.Current.Dispatcher.Thread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");
            // With explicit shutdown, closing the splash (the only WPF window) does not end the
            // WPF application. The Windows Forms loop controls the lifetime.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        private static void ApplicationOnThreadException(object sender, ThreadExceptionEventArgs e) {
            ExceptionHandling.HandleUnhandledException(e.Exception);
        }

        private static void ApplicationOnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
            ExceptionHandling.HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps the dispatcher running instead of letting the
            // exception end the process.
            e.Handled = true;
        }

        private static bool CheckCulture() {
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
            // CreateSpecificCulture picks up the user's own overrides when en-US is their current
            // regional setting. A changed decimal or list separator would therefore break the
            // expected "." and "," formatting.
            if (culture.NumberFormat.NumberDecimalSeparator != "." || culture.TextInfo.ListSeparator != ",") {
                Dialogs.Error(
                    "You are using the English (United States) regional settings with a customized decimal separator and/or list separator." +
                    " Due to a known bug in the .NET framework, this prevents the Zenranix Business Modeler from running correctly." +
                    "\r\n\r\n" +
                    "Please open the Regional and Language Options in the Windows Control Panel and use either the default English (United States) settings or the settings of another region.");
                LoggerUtil.Error(logger, "It's not possible to use the en-US regional settings with custom decimal or list separators.");
                return false;
            }

            return true;
        }

        private static void InitTheme() {
            // Grid and M2EERuntimeControl receive the same color set, which keeps the theme
            // consistent.
            Grid.InitColors(CustomProfessionalColors.Instance);
            M2EERuntimeControl.InitColors(CustomProfessionalColors.Instance);
        }

        private static void InitGraphics() {
            // A temporary control's graphics is used only to read the horizontal DPI. The using
            // block disposes the graphics afterwards.
            using (Graphics graphics = new Control().CreateGraphics()) {
                GraphicsUtil.Init(graphics.DpiX);
            }
            // ObjectPainter is initialized after the DPI value has been passed to GraphicsUtil.
            ObjectPainter.Init();
        }
    }
}
