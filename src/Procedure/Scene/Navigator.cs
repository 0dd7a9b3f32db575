/*
 * Groups the navigation strategies and gives each the same NavigationProperties, so their events
 * and sequences reach one owning service.
 */
namespace AlriLin.Procedure.Scene
{
    public class Navigator
    {
        public readonly MoveNavigate MoveNavigate;
        public readonly NoDiscardReloadNavigate NoDiscardReloadNavigate;

        public Navigator(NavigationProperties properties)
        {
            MoveNavigate = new MoveNavigate(properties);
            NoDiscardReloadNavigate = new NoDiscardReloadNavigate(properties);
        }
    }
}
