using UnityEngine;

namespace Manager
{
    /// <summary>
    /// No sound file ships: the select clip is a blank placeholder.
    /// </summary>
    public class ListSound
    {
        public AudioClip select = new AudioClip { name = "select" };

        public AudioClip SoundSelect()
        {
            return select;
        }
    }
}
