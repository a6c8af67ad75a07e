// Stand-in for Visual Studio, which does not run here: it hosts SharpShooterPackage as the IDE does. It serves the
// package the DTE (the open solution and its events) and the output window (its panes write to a console), and
// opens, changes and closes a solution by loading its projects into MSBuild's global project collection.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using EnvDTE;
using EnvDTE80;
using Microsoft.Build.Construction;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Shell.Interop;
using SharpShooter;

namespace VisualStudio
{
  public class Ide : IServiceProvider, SolutionEvents
  {
    private const int E_FAIL = unchecked((int)0x80004005);
    private readonly DTE2 _dte;
    private readonly IVsOutputWindow _outputWindow;
    private string _solutionFileName = "";

    public SharpShooterPackage Package { get; } = new SharpShooterPackage();

    public Ide(TextWriter console)
    {
      var solution = Com.Create<Solution>(("get_FileName", _ => _solutionFileName));
      var events = Com.Create<Events>(("get_SolutionEvents", _ => this));
      _dte = Com.Create<DTE2>(("get_Solution", _ => solution), ("get_Events", _ => events));
      var panes = new Dictionary<Guid, IVsOutputWindowPane>();
      _outputWindow = Com.Create<IVsOutputWindow>(
        ("GetPane", args =>
        {
          args[1] = panes.GetValueOrDefault((Guid)args[0]);
          return args[1] != null ? 0 : E_FAIL;
        }),
        ("CreatePane", args =>
        {
          panes[(Guid)args[0]] = Com.Create<IVsOutputWindowPane>(("OutputStringThreadSafe", text => { console.Write(text[0]); return 0; }));
          return 0;
        }));
      Package.SetSite(this);
    }

    public object GetService(Type serviceType)
    {
      // Any other service gives null here, whereas Visual Studio serves many more.
      return serviceType == typeof(DTE) ? _dte : serviceType == typeof(SVsOutputWindow) ? _outputWindow : null;
    }

    /// <summary>The SharpShooter menu command in the package's menu command service, null when not registered.</summary>
    public MenuCommand SharpShooterCommand =>
      ((IMenuCommandService)Package.GetService(typeof(IMenuCommandService))).FindCommand(new CommandID(new Guid("4b57c3a0-7227-4df8-ab8a-3939ac8554fb"), 0x0101));

    public void OpenSolution(string path)
    {
      path = Path.GetFullPath(path);
      foreach (var project in SolutionFile.Parse(path).ProjectsInOrder.Where(p => p.ProjectType == SolutionProjectType.KnownToBeMSBuildFormat))
      {
        ProjectCollection.GlobalProjectCollection.LoadProject(project.AbsolutePath);
      }
      _solutionFileName = path;
      Opened?.Invoke();
    }

    public void AddProject(string path)
    {
      ProjectCollection.GlobalProjectCollection.LoadProject(path);
      // Handlers get a proxy on which every member throws, unlike Visual Studio, which passes the
      // added project.
      ProjectAdded?.Invoke(Com.Create<EnvDTE.Project>());
    }

    public void RemoveProject(string path)
    {
      var projects = ProjectCollection.GlobalProjectCollection;
      projects.UnloadProject(projects.GetLoadedProjects(Path.GetFullPath(path)).Single());
      ProjectRemoved?.Invoke(Com.Create<EnvDTE.Project>());
    }

    public void CloseSolution()
    {
      // BeforeClosing and QueryCloseSolution are never raised here, unlike Visual Studio.
      ProjectCollection.GlobalProjectCollection.UnloadAllProjects();
      _solutionFileName = "";
      AfterClosing?.Invoke();
    }

    /// <summary>Presses the target's Build button and waits, a minute at most, for the build to end; returns its BuildState.</summary>
    public static string Build(TargetViewModel target)
    {
      target.BuildCommand.Execute(null);
      SpinWait.SpinUntil(() => target.BuildState != "Building", TimeSpan.FromMinutes(1));
      return target.BuildState;
    }

#pragma warning disable CS0067 // events of the solution that nothing here raises
    public event _dispSolutionEvents_OpenedEventHandler Opened;
    public event _dispSolutionEvents_BeforeClosingEventHandler BeforeClosing;
    public event _dispSolutionEvents_AfterClosingEventHandler AfterClosing;
    public event _dispSolutionEvents_QueryCloseSolutionEventHandler QueryCloseSolution;
    public event _dispSolutionEvents_RenamedEventHandler Renamed;
    public event _dispSolutionEvents_ProjectAddedEventHandler ProjectAdded;
    public event _dispSolutionEvents_ProjectRemovedEventHandler ProjectRemoved;
    public event _dispSolutionEvents_ProjectRenamedEventHandler ProjectRenamed;
#pragma warning restore CS0067
  }

  /// <summary>Answers a COM interface of Visual Studio with the members given by name; any other member throws.</summary>
  public class Com : DispatchProxy
  {
    private Dictionary<string, Func<object[], object>> _members;

    public static T Create<T>(params (string Name, Func<object[], object> Member)[] members)
    {
      var proxy = Create<T, Com>();
      ((Com)(object)proxy)._members = members.ToDictionary(m => m.Name, m => m.Member);
      return proxy;
    }

    protected override object Invoke(MethodInfo method, object[] args)
    {
      return _members.TryGetValue(method.Name, out var member) ? member(args) : throw new NotSupportedException(method.Name);
    }
  }
}
