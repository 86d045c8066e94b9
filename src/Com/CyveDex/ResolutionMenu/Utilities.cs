/*
 * Helpers for a screen resolution menu: replacing a button's click handler, listing the offered
 * display modes with readable labels, and converting Unity's screen resolutions into a local
 * comparable Resolution struct. GetSortedAvailableResolutions builds the list of choices, largest
 * first. GetCurrentWindowResolution builds one value from the live window, so a caller can compare
 * it against that list. No state is kept between calls.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Com.CyveDex.ResolutionMenu
{
    public static class Utilities
    {
        /// <summary>
        /// Set button action to given Action, removing all previous actions.
        /// </summary>
        /// <param name="button">button to set Action on</param>
        /// <param name="action">Action for button</param>
        public static void SetAction(Button button, UnityAction action)
        {
            // Clearing first makes repeated calls replace the handler instead of stacking them, so
            // a click runs only the latest action.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(action);
        }

        public static FullScreenMode[] GetSupportedFullScreenModes()
        {
            // Only borderless fullscreen window and windowed are offered; exclusive fullscreen and
            // maximized window are not in this list.
            return new FullScreenMode[] {
				FullScreenMode.FullScreenWindow,
				FullScreenMode.Windowed
            };
        }

        public static string GetUserFriendlyFullScreenModeString(FullScreenMode fullScreenMode)
        {
            switch(fullScreenMode)
            {
                // Exclusive fullscreen and fullscreen window both get the label "Fullscreen", so
                // the label alone cannot tell them apart.
                case FullScreenMode.ExclusiveFullScreen:
                    return "Fullscreen";

                case FullScreenMode.FullScreenWindow:
                    return "Fullscreen";

                case FullScreenMode.MaximizedWindow:
                    return "Maximized Window";

                case FullScreenMode.Windowed:
                    return "Windowed";
                    
                // Any other enum value falls back to its enum name.
                default:
                    return fullScreenMode.ToString();
            }
        }

        /// <summary>
        /// Local value copy of a screen resolution whose equality checks width, height and refresh
        /// rate together.
        /// </summary>
        public struct Resolution
        {
            public readonly int Width;
            public readonly int Height;
            public readonly int RefreshRate;

            public Resolution(int width, int height, int refreshRate)
            {
                this.Width = width; this.Height = height; this.RefreshRate = refreshRate;
            }

            public Resolution(UnityEngine.Resolution unityResolution)
            {
                this.Width = unityResolution.width; this.Height = unityResolution.height; this.RefreshRate = unityResolution.refreshRate;
            }

            /// <summary>
            /// Declared with new, so it hides object.ToString and is used only when called through
            /// the Resolution type.
            /// </summary>
            public new string ToString()
            {
                return string.Format("{0} x {1} @ {2}Hz", this.Width, this.Height, this.RefreshRate);
            }

            public bool Equals(Resolution other)
            {
                // Compares the formatted strings, so values are equal exactly when all three
                // numbers match, e.g. both "1920 x 1080 @ 60Hz".
                return this.ToString() == other.ToString();
            }

            public override bool Equals(object obj)
            {
                return (obj is Resolution) && this.Equals((Resolution)obj);
            }

            public static bool operator ==(Resolution r1, Resolution r2)
            {
                return r1.Equals(r2);
            }

            public static bool operator !=(Resolution r1, Resolution r2)
            {
                return !r1.Equals(r2);
            }
        }

        public static Resolution[] GetSortedAvailableResolutions()
        {
            var supportedResolutions = Screen.resolutions.ToList().Select(unityRes => new Resolution(unityRes));
            // Sorted by width, then height, then refresh rate, all descending, e.g. 1920x1080@144,
            // 1920x1080@60, 1280x720@60.
            return supportedResolutions
                .OrderByDescending(r => r.Width)
                .ThenByDescending(r => r.Height)
                .ThenByDescending(r => r.RefreshRate)
                .ToArray();
        }

        /// <returns>The current resolution of the actual window (not the display).</returns>
        public static Resolution GetCurrentWindowResolution()
        {
            // Size comes from the window but refresh rate from the display's current mode, so a
            // windowed result may match no entry in the sorted list.
            return new Resolution(Screen.width, Screen.height, Screen.currentResolution.refreshRate);
        }

        /// <summary>
        /// Workaround for changing the highlighted sprite of a button.
        /// Button.highlightedSprite doesn't trigger a size change and the sprite stays the same.
        /// </summary>
        public static void SetButtonHighlightedSprite(Button button, Sprite highlightedSprite)
        {
            // SpriteState is a struct, so this copy is edited and then assigned back; without that
            // assignment the button would not change.
            SpriteState spriteState = button.spriteState;
            spriteState.highlightedSprite = highlightedSprite;
            // can't select button anymore otherwise and can't test the sprite change
            spriteState.pressedSprite = highlightedSprite;

            button.spriteState = spriteState;
        }
    }
}
