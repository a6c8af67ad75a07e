// Stand-in for Visual Studio's OleMenuCommandService (managed package framework): keeps the added commands
// by CommandID, finds them and invokes them.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Microsoft.VisualStudio.Shell
{
  public class OleMenuCommandService : IMenuCommandService
  {
    private readonly Dictionary<CommandID, MenuCommand> _commands = new Dictionary<CommandID, MenuCommand>();

    public void AddCommand(MenuCommand command) => _commands.Add(command.CommandID, command);
    public void RemoveCommand(MenuCommand command) => _commands.Remove(command.CommandID);
    public MenuCommand FindCommand(CommandID commandID) => _commands.TryGetValue(commandID, out var command) ? command : null;

    public bool GlobalInvoke(CommandID commandID)
    {
      var command = FindCommand(commandID);
      command?.Invoke();
      return command != null;
    }

    /// <summary>
    /// In this stub, verbs and context menus throw NotSupportedException, unlike Visual Studio's
    /// service, which supports them through MenuCommandService.
    /// </summary>
    public DesignerVerbCollection Verbs => throw new NotSupportedException();
    public void AddVerb(DesignerVerb verb) => throw new NotSupportedException();
    public void RemoveVerb(DesignerVerb verb) => throw new NotSupportedException();
    public void ShowContextMenu(CommandID menuID, int x, int y) => throw new NotSupportedException();
  }
}
