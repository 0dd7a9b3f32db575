/*
 * Adapts two delegates to ICommand. Either may be null, and that step then does nothing, so
 * leaving out unexecute makes undo a no-op.
 */
using System;

namespace AlriLin.Procedure.Command
{
    public class SimpleCommand : ICommand
    {
        readonly Action _execute;
        readonly Action _unexecute;

        public SimpleCommand(Action execute, Action unexecute = null)
        {
            _execute = execute;
            _unexecute = unexecute;
        }

        public void Execute() => _execute?.Invoke();
        public void Unexecute() => _unexecute?.Invoke();

    }
}
