/*
 * Plays standard system sounds as feedback: asterisk for success, exclamation for a repeat, hand
 * for a failure.
 */
using System.Media;

namespace Common_Lib
{
    public class PlaySoundHelper
    {
        public static void PlaySuccess()
        {
            SystemSounds.Asterisk.Play();
        }

        public static void PlayRepeat()
        {
            SystemSounds.Exclamation.Play();
        }

        public static void PlayFail()
        {
            SystemSounds.Hand.Play();
        }
    }
}
