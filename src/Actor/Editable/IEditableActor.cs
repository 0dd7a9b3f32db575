/*
 * Actor contract with one call to enter play mode and one to enter edit mode.
 */
namespace AlriLin.Actor.Editable
{
    public interface IEditableActor
    {
        void Play();
        void Edit();
    }
}
