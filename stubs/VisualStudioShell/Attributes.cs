// Stand-in for the registration attributes of Visual Studio's managed package framework: Visual Studio reads
// them when it installs a package; nothing reads them here.
using System;

namespace Microsoft.VisualStudio.Shell
{
  public sealed class ProvideMenuResourceAttribute : Attribute
  {
    /// <summary>
    /// The arguments are dropped here; the real attribute keeps them.
    /// </summary>
    public ProvideMenuResourceAttribute(string resourceID, int version)
    {
    }
  }

  public sealed class PackageRegistrationAttribute : Attribute
  {
    public bool UseManagedResourcesOnly { get; set; }
  }

  public sealed class InstalledProductRegistrationAttribute : Attribute
  {
    public InstalledProductRegistrationAttribute(string productName, string productDetails, string productId)
    {
    }
    public int IconResourceID { get; set; }
  }

  public sealed class ProvideToolWindowAttribute : Attribute
  {
    public ProvideToolWindowAttribute(Type toolType)
    {
    }
  }
}
