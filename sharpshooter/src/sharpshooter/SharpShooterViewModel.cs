/*
 * Exposes the build targets of the open solution and rebuilds that list whenever a solution opens
 * or closes or a project is added or removed. Each rebuild loads the solution through a generated
 * MSBuild wrapper project and wraps each project's own targets in a TargetViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using Velnora.ComponentModel;
using EnvDTE;
using Microsoft.Build.Evaluation;
using System.IO;
using Microsoft.Build.BuildEngine;
using System.Xml;
using Microsoft.Build.Execution;

namespace SharpShooter
{
  public class SharpShooterViewModel: NotifiableModelBase
  {
    private List<TargetViewModel> _targets = null;
    public List<TargetViewModel> Targets
    {
      get { return _targets; }
      private set
      {
        _targets = value;
        OnPropertyChanged(nameof(Targets));
      }
    }
    private readonly SharpShooterPackage _package;
    /// <summary>
    /// Held as a field, keeping the events object referenced while the handlers are attached.
    /// </summary>
    private readonly SolutionEvents _solutionEvents;

    private List<TargetViewModel> CreateTargets()
    {
      // A solution with no file name yields an empty list rather than an attempt to load it.
      if (string.IsNullOrEmpty(_package.IDE.Solution.FileName)) return new List<TargetViewModel>();
      var fileSolution = _package.IDE.Solution.FileName;
      var metaProj = new Microsoft.Build.Evaluation.Project(new XmlTextReader(new StringReader(SolutionWrapperProject.Generate(fileSolution, "4.0", null))));
      // Keeps only targets defined in the project file itself, dropping imported ones, then
      // flattens the per-project lists into one.
      return metaProj.ProjectCollection.LoadedProjects
        .Select(proj => proj.Targets.Where(p => p.Value.FullPath == proj.FullPath).Select(p => new TargetViewModel(_package, p, proj)))
        .SelectMany(_ => _).ToList();
    }

    private void OnSolutionChanged() => Targets = CreateTargets();

    private void OnProjectChanged(EnvDTE.Project project) => Targets = CreateTargets();

    public SharpShooterViewModel(SharpShooterPackage package)
    {
      _package = package;
      _solutionEvents = package.IDE.Events.SolutionEvents;
      _solutionEvents.Opened += OnSolutionChanged;
      _solutionEvents.ProjectAdded += OnProjectChanged;
      _solutionEvents.ProjectRemoved += OnProjectChanged;
      _solutionEvents.AfterClosing += OnSolutionChanged;
    }
  }
}
