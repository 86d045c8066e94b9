using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace LanvoLix
{
    /// <summary>
    /// Holds hover colours for a label and a UnityEvent that other components fire through
    /// OnClickButton.
    /// </summary>
    public class CustomButton : MonoBehaviour
    {
        public UnityEvent OnClick;
        public Button button;
        public Regions region;


        public Color normalColor;
        public Color hoverColor;
        public UnityEngine.UI.Text text;
        public TextAnimator textAnim;

        private void Awake()
        {
            // Picks the first Button on this object or its children, replacing any value set in
            // the inspector.
            button = GetComponentInChildren<Button>();
        }

        /// <summary>
        /// Triggers this button method by hovering the mouse over it
        /// </summary>
        public void OnSelectButton()
        {
            text.color = hoverColor;
        }
        /// <summary>
        /// Triggers this button method by dehovering the mouse over it
        /// </summary>
        public void OnDeselectButton()
        {
            text.color = normalColor;
        }
        /// <summary>
        /// Triggers the behaviour attached the button onClick event using in editor method
        /// </summary>
        public void OnClickButton()
        {
            // The null check lets the method run when no event was ever assigned.
            if (OnClick != null)
                OnClick.Invoke();
        }
    }
}
