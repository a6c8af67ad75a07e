/*
 * Numeric command ID that, with the command-set GUID, identifies the menu command.
 */
namespace SharpShooter
{
  static class PkgCmdIDList
  {
    public const uint SharpShooter = 0x0101;
  }

}
