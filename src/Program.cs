/*
 * Starts the desktop modeler on one STA thread: assembly resolution and logging come first, then
 * Windows Forms and, where it loads, WPF are set to en-US with handlers that send unhandled UI
 * exceptions to one shared routine, and the Forms message loop runs last. That routine treats a
 * missing project file found anywhere in the inner-exception chain as an informational case rather
 * than an error.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Forms;
using NLog;
using NLog.Config;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using TD.SandDock;

namespace Zenranix.Modeler
{
    public static class Program
    {
        private static Logger logger;

        [STAThread]
        public static void Main()
        {
            // Hooked before anything else loads so that later assembly lookups can fall back to
            // assemblies already in the domain.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainOnAssemblyResolve;

            ConfigurationItemFactory.Default.RegisterItemsFromAssembly(Assembly.GetExecutingAssembly());
            logger = LogManager.GetCurrentClassLogger();

            logger.Info("Starting Zenranix Business Modeler " + ModelerVersion.GetVersionText() + "...");
            SandDockManager.ActivateProduct("<SANDDOCK_LICENSE_KEY>");

            InitWindowsForms();
            try
            {
                InitWPF();
            }
            catch (FileNotFoundException e)
            {
                // No WPF here (Mono): the start goes on with Windows Forms only.
                logger.Warn("WPF cannot be loaded: " + e.Message);
            }

            Thread.CurrentThread.Name = "MainThread";
            Application.Run(new Zenranix.Modeler.Main.ModelerApplicationContext());
        }

        private static Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Returns an already loaded assembly with exactly the requested full name, or null so
            // the load fails as usual.
            return ((AppDomain)sender).GetAssemblies().FirstOrDefault(assembly => assembly.FullName == args.Name);
        }
        
        private static void InitWindowsForms()
        {
            Application.EnableVisualStyles();

            Application.ThreadException += Application_ThreadException;
            // Fixes number, date and resource formatting on the UI thread to en-US regardless of
            // the machine's regional settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");
        }

        private static void InitWPF()
        {
            if (System.Windows.Application.Current == null)
            {
                // Creating the instance makes it Application.Current, which the following lines
                // rely on; an existing instance is reused.
                new System.Windows.Application();
            }
            
            System.Windows.Application.Current.DispatcherUnhandledException += Application_DispatcherUnhandledException;
            System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            System.Windows.Application.Current.Dispatcher.Thread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");
            // Keeps WPF from shutting down when its windows close; lifetime is driven by the Forms
            // loop in Main.
            System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        private static void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking the exception handled stops the dispatcher from rethrowing it after the
            // dialog closes.
            e.Handled = true;
        }

        public static void HandleUnhandledException(Exception ex)
        {
            // A missing project file gets an informational dialog and nothing is logged.
            if (HandleProjectFileNotFoundException(ex))
            {
                return;
            }
            logger.ErrorException("Unhandled exception", ex);
            new Zenranix.Modeler.Main.UnhandledExceptionForm(ModelerGui.Instance.MxIDConnector, ex).ShowDialog();
        }

        private static bool HandleProjectFileNotFoundException(Exception ex)
        {
            if (ModelerGui.Instance.Project == null)
            {
                return false;
            }

            var exceptionFile = GetFileNotFoundException(ex);
            var projectFilePath = ModelerGui.Instance.Project.FilePath;
            // Exact string comparison; any other missing file falls through to normal error
            // handling.
            if (exceptionFile == null || exceptionFile.FileName != projectFilePath)
            {
                return false;
            }

            Dialogs.Info(String.Format(
                @"The project file could not be found. Did you move or rename it? If so, please rename or move it back and retry the operation you started.{1}{1}Expected location: {0}{1}{1}Note: Moving and renaming the project file should happen while the project is not open in the Modeler."
                , projectFilePath, Environment.NewLine));
            return true;
        }

        private static FileNotFoundException GetFileNotFoundException(Exception ex)
        {
            Exception current = ex;
            // Walks the inner-exception chain from ex itself and returns the first
            // FileNotFoundException, or null when none is found.
            while (current != null && !(current is FileNotFoundException))
            {
                current = current.InnerException;
            }
            return current as FileNotFoundException;
        }
    }
}
