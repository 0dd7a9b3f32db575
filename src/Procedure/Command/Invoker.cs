/*
 * Runs commands and keeps an undo history. Do executes the command last passed to SetCommand and
 * records its Unexecute, and Undo runs and removes the newest entry. SetCommand must be called
 * before Do.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlriLin.Procedure.Command
{
    public class Invoker
    {
        ICommand _cmd;
        readonly List<Action> _list = new List<Action>();
        public void SetCommand(ICommand cmd) => _cmd = cmd;

        public void Do()
        {
            _cmd.Execute();
            // The delegate is bound to the current command, so a later SetCommand does not change
            // which undo runs.
            _list.Add(_cmd.Unexecute);
        }

        public void Undo()
        {
            var lastAction = _list.LastOrDefault();
            // With an empty history, Undo does nothing.
            if (lastAction == null) return;
            lastAction();
            _list.RemoveAt(_list.Count - 1);
        }
    }
}
