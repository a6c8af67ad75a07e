/*
 * Registers the extension with the Visual Studio shell and wires its menu command to the tool
 * window. Initialize stores the automation object in IDE and adds a command whose handler,
 * ShowToolWindow, finds or creates the tool window and shows its frame. Other types reach the
 * shell through IDE, so it is only set once Initialize has run.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using ErrorHandler = Microsoft.VisualStudio.ErrorHandler;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;
using EnvDTE;
using EnvDTE80;

namespace SharpShooter
{
  [ProvideMenuResource("Menus.ctmenu", 1)]
  [PackageRegistration(UseManagedResourcesOnly = true)]
  [Guid(GuidList.guidSharpShooterPkgString)]
  [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)] // Info on this package for Help/About
  [ProvideToolWindow(typeof(SharpShooterWindow))]
  public sealed class SharpShooterPackage : Package
  {
    public SharpShooterPackage()
    {
      Debug.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
    }
    private void ShowToolWindow(object sender, EventArgs e)
    {
      // Instance ID 0 with create set to true returns the existing pane, or builds one on first
      // use.
      ToolWindowPane window = FindToolWindow(typeof(SharpShooterWindow), 0, true);
      if ((null == window) || (null == window.Frame))
      {
        throw new NotSupportedException(Resources.CanNotCreateWindow);
      }
      IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
      ErrorHandler.ThrowOnFailure(windowFrame.Show());
    }

    #region Package Members
    protected override void Initialize()
    {
      Debug.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));
      base.Initialize();

      // Cast with as, so IDE is null if the service is missing or is not a DTE2.
      IDE = GetService(typeof(EnvDTE.DTE)) as DTE2;
      var mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
      if (null != mcs)
      {
        CommandID toolwndCommandID = new CommandID(GuidList.guidSharpShooterCmdSet, (int)PkgCmdIDList.SharpShooter);
        MenuCommand menuToolWin = new MenuCommand(new EventHandler(ShowToolWindow), toolwndCommandID);
        mcs.AddCommand(menuToolWin);
      }
    }
    #endregion
    public DTE2 IDE { get; private set; }
  }
}
