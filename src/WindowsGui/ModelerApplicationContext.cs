/*
 * Runs modeler startup. The constructor shows a splash screen, stops the process on a customised
 * en-US culture, and starts a BackgroundWorker that registers images and sets up theme colours,
 * DPI scaling and the composition root. When the worker finishes, EndInitModeler either reports
 * the error and ends the message loop, or opens the main form from the resolved ModelerRoot and
 * closes the splash. The modelerRoot field is written by the worker and read only after it
 * completes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Deployment;

namespace Zenranix.Modeler.WindowsGui
{
  public class ModelerApplicationContext : ApplicationContext
  {
    /// <summary>
    /// Created on the constructing thread; the worker uses it only to read the screen DPI.
    /// </summary>
    private readonly Control graphicsControl;
    private ModelerRoot modelerRoot;

    internal ModelerApplicationContext()
    {
      this.graphicsControl = new Control();

      WindowsModeler.OpenSplashScreen(ModelerVersion.GetDisplayVersion());

      CheckCulture();
      StartInitModeler();
    }

    private static void CheckCulture()
    {
      CultureInfo enInfo = CultureInfo.CreateSpecificCulture("en-US");
      // Exits with code 1 when en-US uses a decimal separator other than '.' or a list separator
      // other than ','. This runs before any initialisation starts.
      if (enInfo.NumberFormat.NumberDecimalSeparator != "." || enInfo.TextInfo.ListSeparator != ",")
      {
        Dialogs.Error("You are using the English (United States) regional settings with a customized decimal separator and/or list separator. Due to a known bug in the .NET framework, this prevents the Zenranix Business Modeler from running correctly.\r\n\r\nPlease open the Regional and Language Options in the Windows Control Panel and use either the default English (United States) settings or the settings of another region.");
        Environment.Exit(1);
      }
    }

    private void StartInitModeler()
    {
      BackgroundWorker backgroundWorker = new BackgroundWorker();
      // Exceptions thrown by InitModeler are not rethrown here; they reach the completion handler
      // as e.Error.
      backgroundWorker.DoWork += (s, e) => { InitModeler(); };
      backgroundWorker.RunWorkerCompleted += (s, e) => { EndInitModeler(e.Error); };
      backgroundWorker.RunWorkerAsync();
    }

    private void InitModeler()
    {
      Trees.RegisterImages();
      
      InitTheme();
      InitGraphicsUtil(graphicsControl);
      ObjectPainter.Init();

      CompositionRoot root = new CompositionRoot();
      this.modelerRoot = root.ResolveModelerRoot();

      WindowsModeler.Init(modelerRoot.WindowsShellContainer);
    }

    private static void InitGraphicsUtil(Control graphicsControl)
    {
      // The Graphics object is disposed as soon as its horizontal DPI has been passed on.
      using (Graphics graphics = graphicsControl.CreateGraphics())
        GraphicsUtil.Init(graphics.DpiX);
    }

    private static void InitTheme()
    {
      Grid.InitColors(CustomProfessionalColors.Instance);
      M2EERuntimeControl.InitColors(CustomProfessionalColors.Instance);
    }

    private void EndInitModeler(Exception errorDuringStartup)
    {
      if (errorDuringStartup != null)
      {
        // On failure no main form is created. ExitThread ends this context's message loop, and the
        // return skips OpenMainForm.
        Dialogs.Error("An unknown error has occurred during modeler startup. Please file a bug report containing the details of this error.", errorDuringStartup.ToString());
        ExitThread();
        return;
      }

      OpenMainForm();
      WindowsModeler.CloseSplashScreen();

      LoggerUtil.Info(logger, "The Modeler has successfully started.");
    }

    private void OpenMainForm()
    {
      Form mainForm = (Form)this.modelerRoot.MainFormFactory.CreateMainForm();
      // Assigning MainForm makes the base context call OnMainFormClosed when this form closes,
      // which ends the application.
      this.MainForm = mainForm;
      Dialogs.Init(mainForm);
      mainForm.Show();
    }

    protected override void OnMainFormClosed(object sender, EventArgs e)
    {
      LoggerUtil.Info(logger, "The Modeler is shutting down.");
      base.OnMainFormClosed(sender, e);
    }

    private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
  }

  /// <summary>
  /// Carries the two services that startup takes from the composition root: the main form factory
  /// and the shell container.
  /// </summary>
  internal class ModelerRoot
  {
    public IMainFormFactory MainFormFactory { get; private set; }
    public IWindowsShellContainer WindowsShellContainer { get; private set; }

    public ModelerRoot(IMainFormFactory mainFormFactory, IWindowsShellContainer windowsShellContainer)
    {
      this.MainFormFactory = mainFormFactory;
      this.WindowsShellContainer = windowsShellContainer;
    }
  }
}
