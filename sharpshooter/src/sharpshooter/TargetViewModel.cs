/*
 * Represents one MSBuild target of one project and builds it on demand. BuildCommand runs
 * Project.Build on a background task with a logger that copies messages, warnings and errors to an
 * output pane, and reports progress through BuildState, which goes from Building to Success or
 * Failed.
 */
using Velnora.ComponentModel;
using System;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.Build.Framework;
using System.Threading.Tasks;
using System.IO;
using Microsoft.Build.Utilities;
using Velnora.Windows.Input;
using System.Windows.Input;
using System.Collections.Generic;
using Microsoft.Build.Execution;

namespace SharpShooter
{
  public class TargetViewModel: NotifiableModelBase
  {
    public string TargetName { get; private set; }
    public string ProjectName { get; private set; }
    private KeyValuePair<string, ProjectTargetInstance> _targetInfo;
    private readonly Project _project;
    private readonly SharpShooterPackage _package;

    private string _buildState;
    public string BuildState
    {
      get { return _buildState; }
      set
      {
        _buildState = value;
        OnPropertyChanged(nameof(BuildState));
      }
    }

    /// <summary>
    /// targetInfo is keyed by target name; ProjectName is the file name without extension, e.g. Foo
    /// from C:\src\Foo.csproj.
    /// </summary>
    public TargetViewModel(SharpShooterPackage package, KeyValuePair<string, ProjectTargetInstance> targetInfo, Project proj)
    {
      _package = package;
      _targetInfo = targetInfo;
      _project = proj;
      TargetName = _targetInfo.Key;
      ProjectName = Path.GetFileNameWithoutExtension(_project.FullPath);
    }
    private ICommand _command;
    /// <summary>
    /// Created on first read and cached, so every binding gets the same command.
    /// </summary>
    public ICommand BuildCommand => _command ?? (_command = new DelegateCommand(async _ =>
    {
      var outputPane = _package.GetOutputPane(System.Guid.Parse(GuidList.guidVsOutputWindowPaneString), "SharpShooter Output");
      BuildState = "Building";
      try
      {
        // Build runs on a worker thread so the UI stays responsive; success is Build's boolean
        // result.
        var success = await System.Threading.Tasks.Task.Run(() => _project.Build(_targetInfo.Key, new[] { new BuildOutputLogger(outputPane) }));
        BuildState = success ? "Success" : "Failed";
      }
      catch (Exception e)
      {
        outputPane.OutputStringThreadSafe(e.Message + Environment.NewLine);
        BuildState = "Failed";
      }
    }));
    class BuildOutputLogger: Logger
    {
      private readonly IVsOutputWindowPane outputPane;

      public BuildOutputLogger(IVsOutputWindowPane outputPane)
      {
        this.outputPane = outputPane;
      }

      /// <summary>
      /// Each message, warning and error becomes one line in the pane; other build events are
      /// ignored.
      /// </summary>
      public override void Initialize(IEventSource eventSource)
      {
        eventSource.MessageRaised += (s, e) => outputPane.OutputStringThreadSafe(e.Message + Environment.NewLine);
        eventSource.WarningRaised += (s, e) => outputPane.OutputStringThreadSafe(e.Message + Environment.NewLine);
        eventSource.ErrorRaised += (s, e) => outputPane.OutputStringThreadSafe(e.Message + Environment.NewLine);
      }
    }
  }
}
