/*
 * Audio settings type that declares no members.
 */
namespace AlriLin.Audio
{
    public class AudioSourceSetting
    {
    }
}
