/*
 * Makes the device vibrate once through Unity's Handheld class.
 */
using UnityEngine;

namespace Manager
{
    public class VibrateManager
    {
        public static void Vibrate()
        {
            Handheld.Vibrate();
        }
    }
}
