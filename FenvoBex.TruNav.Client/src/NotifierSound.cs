/*
 * Turns a notifier sound setting into audio. The standard cues map to Windows system sounds, while
 * the horn and buzzer choices play wave streams embedded as resources. None, or any value not
 * listed, plays nothing.
 */
using System.IO;
using System.Media;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public static class NotifierSound
    {
        public static void PlayNotificationSound(NotifierSoundType notifierSound)
        {
            switch (notifierSound)
            {
                case NotifierSoundType.None:
                    break;
                case NotifierSoundType.Beep:
                    SystemSounds.Beep.Play();
                    break;
                case NotifierSoundType.HandSound:
                    SystemSounds.Hand.Play();
                    break;
                case NotifierSoundType.BatteryCritical:
                    SystemSounds.Exclamation.Play();
                    break;
                case NotifierSoundType.Info:
                    SystemSounds.Asterisk.Play();
                    break;
                // These three are not system sounds; PlayWavSound looks up the matching embedded
                // resource.
                case NotifierSoundType.BusHorn:
                    PlayWavSound(NotifierSoundType.BusHorn);
                    break;
                case NotifierSoundType.DiversHorn:
                    PlayWavSound(NotifierSoundType.DiversHorn);
                    break;
                case NotifierSoundType.Buzzer:
                    PlayWavSound(NotifierSoundType.Buzzer);
                    break;
            }
        }

        /// <summary>
        /// A type with no resource mapping leaves the stream null and returns silently, as does a
        /// resource that yields null.
        /// </summary>
        private static void PlayWavSound(NotifierSoundType sound)
        {
            Stream sound_stream = null;
            switch (sound)
            {
                case NotifierSoundType.Buzzer:
                    sound_stream = Properties.Resources.Sound_Buzzer;
                    break;
                case NotifierSoundType.BusHorn:
                    sound_stream = Properties.Resources.Sound_BusHorn;
                    break;
                case NotifierSoundType.DiversHorn:
                    sound_stream = Properties.Resources.Sound_DiveHorn;
                    break;
            }

            if (sound_stream == null)
            {
                return;
            }

            // SoundPlayer.Play loads and plays asynchronously, so the caller returns at once; each
            // call creates a new player.
            var soundPlayer = new SoundPlayer(sound_stream);
            soundPlayer.Play();
        }
    }
}
