using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using SharpShooter;

namespace SharpShooter
{
  /// <summary>
  /// This class implements the tool window exposed by this package and hosts a user control.
  ///
  /// In Visual Studio tool windows are composed of a frame (implemented by the shell) and a pane, 
  /// usually implemented by the package implementer.
  ///
  /// This class derives from the ToolWindowPane class provided from the MPF in order to use its 
  /// implementation of the IVsWindowPane interface.
  /// </summary>
  [Guid(GuidList.guidToolWindowPersistanceString)]
  public class SharpShooterWindow : ToolWindowPane
  {
    /// <summary>
    /// The pane gets no service provider here.
    /// </summary>
    public SharpShooterWindow(): base(null)
    {
      Caption = Resources.ToolWindowTitle;
      BitmapResourceID = 301;
      BitmapIndex = 1;
      Content = new SharpShooterControl();
    }
    public override void OnToolWindowCreated()
    {
      base.OnToolWindowCreated();
      // Content is set in the constructor; if it is not a UserControl, as gives null and the next
      // line throws.
      var win = Content as System.Windows.Controls.UserControl;
      // Package is assigned only after construction, so the view model is built here. A package of
      // another type is passed on as null.
      win.DataContext = new SharpShooterViewModel(Package as SharpShooterPackage);
    }
  }
}
