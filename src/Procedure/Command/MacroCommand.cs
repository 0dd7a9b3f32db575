/*
 * Composite command: Execute runs the children in the order added, and Unexecute undoes them in
 * reverse, so a macro of A then B undoes B before A.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlriLin.Procedure.Command
{
    public class MacroCommand : ICommand
    {
        readonly List<ICommand> _cmds = new List<ICommand>();
        public void Add(ICommand cmd) => _cmds.Add(cmd);
        public void Remove(ICommand cmd) => _cmds.Remove(cmd);

        public void Execute() => _cmds.ForEach(action => action.Execute());

        public void Unexecute() =>
            _cmds.AsEnumerable().Reverse()
                .ToList()
                .ForEach(action => action.Unexecute());
    }
}
