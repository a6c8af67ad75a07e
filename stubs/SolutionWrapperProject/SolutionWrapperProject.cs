// Replacement for SolutionWrapperProject of .NET Framework's old MSBuild engine (Microsoft.Build.Engine), which
// no runtime here has: reads the solution with MSBuild's own SolutionFile and writes a project that wraps it.
using System.Linq;
using System.Xml.Linq;
using Microsoft.Build.Construction;
using Microsoft.Build.Framework;

namespace Microsoft.Build.BuildEngine
{
  public static class SolutionWrapperProject
  {
    /// <summary>
    /// The XML of a project with one target for each project of the solution, building it with the MSBuild task.
    /// </summary>
    public static string Generate(string solutionPath, string toolsVersionOverride, BuildEventContext projectBuildEventContext)
    {
      XNamespace msbuild = "http://schemas.microsoft.com/developer/msbuild/2003";
      var targets = SolutionFile.Parse(solutionPath).ProjectsInOrder
        .Where(project => project.ProjectType == SolutionProjectType.KnownToBeMSBuildFormat)
        .Select(project => new XElement(msbuild + "Target", new XAttribute("Name", project.ProjectName),
          new XElement(msbuild + "MSBuild", new XAttribute("Projects", project.AbsolutePath))));
      return new XElement(msbuild + "Project", new XAttribute("ToolsVersion", toolsVersionOverride), targets).ToString();
    }
  }
}
