using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using EnvDTE;
using Microsoft.Build.Execution;
using Microsoft.Build.Locator;
using SharpShooter;
using VisualStudio;
using Xunit;

public class SharpShooterTests : IDisposable
{
  /// <summary>
  /// Runs when the test module loads, ahead of every test class, so MSBuild is registered before
  /// any MSBuild type is used.
  /// </summary>
  [ModuleInitializer]
  internal static void FindMSBuild() => MSBuildLocator.RegisterDefaults();

  /// <summary>
  /// Only App and Lib are in the solution; Tool stays outside so that it can be added and removed
  /// later.
  /// </summary>
  private const string Sln = @"Microsoft Visual Studio Solution File, Format Version 12.00
Project(""{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"") = ""App"", ""App\App.csproj"", ""{11111111-1111-1111-1111-111111111111}""
EndProject
Project(""{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"") = ""Lib"", ""Lib\Lib.csproj"", ""{22222222-2222-2222-2222-222222222222}""
EndProject
";
  private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
  private readonly StringWriter _console = new StringWriter();
  private readonly Ide _ide;
  private readonly SharpShooterViewModel _viewModel;

  public SharpShooterTests()
  {
    Write("Some.sln", Sln);
    Write("shared.targets", "<Project><Target Name='Imported' /></Project>");
    // Greet writes a message and a warning, and Fail raises an error; both App and Lib also import
    // the Imported target.
    Write("App/App.csproj", "<Project><Import Project='../shared.targets' /><Target Name='Greet'><Message Importance='high' Text='Hello from App' /><Warning Text='Careful' /></Target><Target Name='Fail'><Error Text='App failed' /></Target></Project>");
    Write("Lib/Lib.csproj", "<Project><Import Project='../shared.targets' /><Target Name='Pack' /></Project>");
    Write("Tool/Tool.csproj", "<Project><Target Name='Run' /></Project>");
    _ide = new Ide(_console);
    _viewModel = new SharpShooterViewModel(_ide.Package);
  }

  private void Write(string name, string text)
  {
    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(_folder, name)));
    File.WriteAllText(Path.Combine(_folder, name), text);
  }

  private string[] Listed() => _viewModel.Targets.Select(t => t.ProjectName + ":" + t.TargetName).OrderBy(n => n).ToArray();

  public void Dispose()
  {
    // Projects are loaded into MSBuild's global collection, which is shared across tests, so each
    // test must unload them here.
    _ide.CloseSolution();
    Directory.Delete(_folder, true);
  }

  [Fact]
  public void SitedPackageTakesTheIdeAndRegistersItsMenuCommand()
  {
    Assert.Same(_ide.GetService(typeof(DTE)), _ide.Package.IDE);
    Assert.NotNull(_ide.SharpShooterCommand);
  }

  [Fact]
  public void TargetsFollowTheSolution()
  {
    _ide.OpenSolution(Path.Combine(_folder, "Some.sln"));
    // Imported is absent from the list, so targets that come only through an import are not
    // listed.
    Assert.Equal(new[] { "App:Fail", "App:Greet", "Lib:Pack" }, Listed());
    _ide.AddProject(Path.Combine(_folder, "Tool/Tool.csproj"));
    Assert.Equal(new[] { "App:Fail", "App:Greet", "Lib:Pack", "Tool:Run" }, Listed());
    _ide.RemoveProject(Path.Combine(_folder, "Tool/Tool.csproj"));
    Assert.Equal(new[] { "App:Fail", "App:Greet", "Lib:Pack" }, Listed());
    _ide.CloseSolution();
    Assert.Empty(_viewModel.Targets);
  }

  [Fact]
  public void BuildingATargetReportsItsState()
  {
    _ide.OpenSolution(Path.Combine(_folder, "Some.sln"));
    Assert.Equal("Success", Ide.Build(_viewModel.Targets.Single(t => t.TargetName == "Greet")));
    Assert.Contains("Hello from App", _console.ToString());
    Assert.Contains("Careful", _console.ToString());
    Assert.Equal("Failed", Ide.Build(_viewModel.Targets.Single(t => t.TargetName == "Fail")));
    Assert.Contains("App failed", _console.ToString());
    // While BeginBuild holds the default build manager, building Greet reports Failed; EndBuild
    // then releases the manager for later builds.
    BuildManager.DefaultBuildManager.BeginBuild(new BuildParameters()); // another build is in progress
    Assert.Equal("Failed", Ide.Build(_viewModel.Targets.Single(t => t.TargetName == "Greet")));
    BuildManager.DefaultBuildManager.EndBuild();
  }
}
