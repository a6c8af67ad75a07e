// Start of the Visual Studio stand-in: hosts SharpShooterPackage, opens the solution named first, lists its
// targets, builds the targets named after it (ProjectName:TargetName) and closes the solution.
using System;
using System.Linq;
using Microsoft.Build.Locator;
using SharpShooter;

namespace VisualStudio
{
  public static class Program
  {
    public static void Main(string[] args)
    {
      MSBuildLocator.RegisterDefaults(); // Visual Studio, too, supplies its own MSBuild; before any MSBuild type is touched
      Run(args);
    }

    private static void Run(string[] args)
    {
      var ide = new Ide(Console.Out);
      Console.WriteLine("SharpShooter command registered: " + (ide.SharpShooterCommand != null));
      var viewModel = new SharpShooterViewModel(ide.Package);
      ide.OpenSolution(args[0]);
      foreach (var target in viewModel.Targets)
      {
        Console.WriteLine(target.ProjectName + ":" + target.TargetName);
      }
      foreach (var name in args.Skip(1))
      {
        var target = viewModel.Targets.Single(t => t.ProjectName + ":" + t.TargetName == name);
        Console.WriteLine(name + " " + Ide.Build(target));
      }
      ide.CloseSolution();
      Console.WriteLine("Targets after closing: " + viewModel.Targets.Count);
    }
  }
}
