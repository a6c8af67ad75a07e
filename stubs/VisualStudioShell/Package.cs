// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell.15.0), which runs only
// inside Visual Studio: the members of Package that SharpShooterPackage calls, and the tool window frame.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
  public abstract class Package : IServiceProvider
  {
    private IServiceProvider _site;
    private readonly OleMenuCommandService _menuCommandService = new OleMenuCommandService();
    private readonly Dictionary<(Type, int), ToolWindowPane> _toolWindows = new Dictionary<(Type, int), ToolWindowPane>();

    public void SetSite(IServiceProvider site)
    {
      _site = site;
      Initialize();
    }

    protected virtual void Initialize()
    {
    }

    public object GetService(Type serviceType)
    {
      // This stub has no service container of its own, unlike Visual Studio's Package, which also
      // implements IServiceContainer. Every request other than the menu command service goes to
      // the site, and gives null before SetSite.
      return serviceType == typeof(IMenuCommandService) ? _menuCommandService : _site?.GetService(serviceType);
    }

    public ToolWindowPane FindToolWindow(Type toolWindowType, int id, bool create)
    {
      if (!_toolWindows.TryGetValue((toolWindowType, id), out var pane) && create)
      {
        pane = (ToolWindowPane)Activator.CreateInstance(toolWindowType);
        pane.Package = this;
        pane.Frame = new WindowFrame();
        _toolWindows[(toolWindowType, id)] = pane;
        pane.OnToolWindowCreated();
      }
      return pane;
    }

    public IVsOutputWindowPane GetOutputPane(Guid page, string caption)
    {
      var outputWindow = (IVsOutputWindow)GetService(typeof(SVsOutputWindow));
      if (outputWindow.GetPane(ref page, out var pane) < 0)
      {
        ErrorHandler.ThrowOnFailure(outputWindow.CreatePane(ref page, caption, 1, 1));
        ErrorHandler.ThrowOnFailure(outputWindow.GetPane(ref page, out pane));
      }
      return pane;
    }

    // The frame that Visual Studio draws around a tool window: showing it succeeds, nothing else is done here.
    private class WindowFrame : IVsWindowFrame
    {
      public int Show() => 0;
      public int Hide() => throw new NotSupportedException();
      public int IsVisible() => throw new NotSupportedException();
      public int ShowNoActivate() => throw new NotSupportedException();
      public int CloseFrame(uint grfSaveOptions) => throw new NotSupportedException();
      public int SetFramePos(VSSETFRAMEPOS dwSFP, ref Guid rguidRelativeTo, int x, int y, int cx, int cy) => throw new NotSupportedException();
      public int GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy) => throw new NotSupportedException();
      public int GetProperty(int propid, out object pvar) => throw new NotSupportedException();
      public int SetProperty(int propid, object var) => throw new NotSupportedException();
      public int GetGuidProperty(int propid, out Guid pguid) => throw new NotSupportedException();
      public int SetGuidProperty(int propid, ref Guid rguid) => throw new NotSupportedException();
      public int QueryViewInterface(ref Guid riid, out IntPtr ppv) => throw new NotSupportedException();
      public int IsOnScreen(out int pfOnScreen) => throw new NotSupportedException();
    }
  }
}
