/*
 * Attaches a child under a parent and moves it to the parent's position.
 */
using UnityEngine;

namespace Manager
{
    public class Util
    {
        public static void Parent(GameObject parent, GameObject child)
        {
            child.transform.SetParent(parent.transform);
            child.transform.position = parent.transform.position;
        }
    }
}
