/*
 * Plays a clip one time at the world origin.
 */
using UnityEngine;

namespace Manager
{
    public class SoundManager
    {
        public static void PlaySound(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, Vector3.zero);
        }
    }
}
