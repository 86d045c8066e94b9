using System.Collections.Generic;
using UnityEngine;

namespace LanvoLix
{
    /// <summary>
    /// Holds the keys a shortcut may be bound to. ShortcutButton stores an index into this list.
    /// </summary>
    public class ShortcutManager : MonoBehaviour
    {
        public List<KeyCode> allowedShortcutKeys = new List<KeyCode>();

        public static ShortcutManager main;

        private void Awake()
        {
            main = this;
        }
    }
}
