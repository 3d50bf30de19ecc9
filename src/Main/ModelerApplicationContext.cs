/*
 * Starts the modeler. The constructor shows a splash screen and checks the culture settings, then
 * runs the heavy setup on a BackgroundWorker. When the worker finishes, its completion handler
 * takes one of two paths. On an error it reports the exception and ends the context's message
 * loop; otherwise it builds and shows the main window and closes the splash screen. After that,
 * closing the main window ends the application through ExitThread.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.OldGrid;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using NLog;

namespace Zenranix.Modeler.Main
{
  public class ModelerApplicationContext : ApplicationContext
  {
    /// <summary>
    /// Created in the constructor before the worker starts. The worker uses it only to create a
    /// Graphics and read the screen's horizontal DPI.
    /// </summary>
    readonly Control graphicsControl;
    WindowsGUI mainForm;
    /// <summary>
    /// Lazy, so the class logger is resolved on first use. That first use is the success message at
    /// the end of startup.
    /// </summary>
    static readonly Lazy<Logger> logger = new Lazy<Logger>(LogManager.GetCurrentClassLogger);

    internal ModelerApplicationContext()
    {
      graphicsControl = new Control();

      WindowsModeler.OpenSplashScreen(ModelerVersion.GetDisplayVersion());

      // Runs before the worker is started, so a bad culture ends the process before any setup work
      // begins.
      CheckCulture();
      StartInitModeler();
    }

    static void CheckCulture()
    {
      // There is a bug in the .NET Framework that prevents InvariantCulture to be used for a culture with customized
      // decimal or list separators. We defensively check for the English (United States) culture because this
      // culture's regional settings (if modified) can cause these problems with .NET.
      var culture = CultureInfo.CreateSpecificCulture("en-US");
      // Example: if the en-US settings have been changed to use ',' as decimal separator or ';' as
      // list separator, this test is true and the process exits.
      if (culture.NumberFormat.NumberDecimalSeparator != "." || culture.TextInfo.ListSeparator != ",")
      {
        Dialogs.Error("You are using the English (United States) regional settings with a customized decimal separator and/or list separator. Due to a known bug in the .NET framework, this prevents the Zenranix Business Modeler from running correctly.\r\n\r\nPlease open the Regional and Language Options in the Windows Control Panel and use either the default English (United States) settings or the settings of another region.");
        // Ends the whole process with exit code 1, not just this context's message loop.
        System.Environment.Exit(1);
      }
    }
    
    void StartInitModeler()
    {
      var initWorker = new BackgroundWorker();
      initWorker.DoWork += (s, e) =>
      {
        // An exception thrown here is not raised on the worker thread. BackgroundWorker passes it
        // to RunWorkerCompleted as e.Error, which is how EndInitModeler sees it.
        InitModeler(graphicsControl);
      };
      
      initWorker.RunWorkerCompleted += (s, e) =>
      {
        EndInitModeler(e.Error);
      };
      
      initWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Runs on the worker thread. It registers images, sets theme colours and DPI, and initialises
    /// ObjectPainter before the GUI objects exist. The same ModelerGui instance is given both to
    /// ModelerServices and to the shell container.
    /// </summary>
    static void InitModeler(Control graphicsControl)
    {
      Trees.RegisterImages();
      InitTheme();
      InitGraphicsUtil(graphicsControl);
      ObjectPainter.Init();
      var modelerGui = new ModelerGui();
      ModelerServices.Init(modelerGui);
      WindowsModeler.Init(new WindowsShellContainer(modelerGui));
    }

    static void InitGraphicsUtil(Control graphicsControl)
    {
      // The Graphics is disposed as soon as the DPI has been read.
      using (var graphics = graphicsControl.CreateGraphics())
      {
        GraphicsUtil.Init(graphics.DpiX);
      }
    }

    static void InitTheme()
    {
      // All three grid and runtime-control colour sets come from the same shared
      // CustomProfessionalColors instance.
      OldGrid.InitColors(CustomProfessionalColors.Instance);
      Grid.InitColors(CustomProfessionalColors.Instance);
      M2EE.M2EERuntimeControl.InitColors(CustomProfessionalColors.Instance);
    }
    
    void EndInitModeler(Exception errorDuringStartup)
    {
      // A startup failure shows the error with its details. No main form exists at this point, so
      // ExitThread is what stops the application.
      if (errorDuringStartup != null)
      {
        Dialogs.Error("An unknown error has occurred during modeler startup. Please file a bug report containing the details of this error.", errorDuringStartup.ToString());
        ExitThread();
        return;
      }

      // The main window is shown before the splash screen is closed, so one of them is always on
      // screen.
      OpenMainForm();
      WindowsModeler.CloseSplashScreen();
      
      logger.Value.Info("The Modeler has successfully started.");
    }

    void OpenMainForm()
    {
      mainForm = new WindowsGUI();
      // Closing the main window is what ends the context's message loop and so the application.
      mainForm.FormClosed += (s, e) => ExitThread();
      // Dialogs is pointed at the main form before it is shown, so later dialogs have an owner
      // window.
      Dialogs.Init(mainForm);
      mainForm.Show();
    }
  }
}
