/*
 * Audio manager that adds nothing to BaseManager, so only the base Awake setup runs.
 */
#region

using AlriLin.DI;

#endregion

namespace AlriLin.Audio
{
    public class Sound : BaseManager
    {
    }
}
