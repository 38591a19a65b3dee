/*
 * Whether sound is played or muted, the only two choices.
 */
namespace Assets.Scripts.Common
{
    public enum SoundMode
    {
        SoundOn,
        SoundOff
    }
}
