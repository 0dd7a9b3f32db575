/*
 * Hook that is invoked with a base manager passed as a plain object.
 */
namespace AlriLin.Hook
{
    public interface IManagerHook
    {
        void Hook(object baseManager);
    }
}
