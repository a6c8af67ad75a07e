/*
 * Holds the GUID strings naming the package, its command set, its tool window for persistence and
 * its output pane.
 */
using System;

namespace SharpShooter
{
  static class GuidList
  {
    public const string guidSharpShooterPkgString = "1793bf38-ea76-45c1-8997-c3cdc99f28c1";
    public const string guidSharpShooterCmdSetString = "4b57c3a0-7227-4df8-ab8a-3939ac8554fb";
    public const string guidToolWindowPersistanceString = "17939658-7d10-4abb-89b9-df4da197d478";
    public const string guidVsOutputWindowPaneString = "C780E355-066B-4A72-A4AA-9FEE97E902CF";
    /// <summary>
    /// Parsed once so the menu command ID reuses the same Guid value.
    /// </summary>
    public static readonly Guid guidSharpShooterCmdSet = new Guid(guidSharpShooterCmdSetString);
  };
}
