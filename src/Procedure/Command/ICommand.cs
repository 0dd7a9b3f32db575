/*
 * Command with Execute and a paired Unexecute call that reverses it.
 */
namespace AlriLin.Procedure.Command
{
    public interface ICommand
    {
        void Execute();
        void Unexecute();
    }
}
