/*
 * A settings asset that points at one ResolutionMenuTheme and exposes it read-only through Theme.
 */
using UnityEngine;

namespace Com.CyveDex.ResolutionMenu
{
    public class ResolutionMenuCurrentTheme : ScriptableObject
    {
        [SerializeField]
        private ResolutionMenuTheme currentTheme;

        public ResolutionMenuTheme Theme => currentTheme;
    }
}
