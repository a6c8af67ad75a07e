// Stand-in for Visual Studio's ToolWindowPane (managed package framework): the members SharpShooterWindow uses.
using System;

namespace Microsoft.VisualStudio.Shell
{
  public class ToolWindowPane
  {
    /// <summary>
    /// Ignores provider, unlike the real pane.
    /// </summary>
    public ToolWindowPane(IServiceProvider provider)
    {
    }

    public string Caption { get; set; }
    public int BitmapResourceID { get; set; }
    public int BitmapIndex { get; set; }
    public object Content { get; set; }
    public object Package { get; set; }
    public object Frame { get; set; }

    public virtual void OnToolWindowCreated()
    {
    }
  }
}
