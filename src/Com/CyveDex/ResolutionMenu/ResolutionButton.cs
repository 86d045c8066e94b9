/*
 * Opens the resolution modal. Each click on the serialized button creates a new copy of the modal
 * prefab at the scene root and initializes it. The getters expose the button, its image and its
 * label so the theme manager on the same object can restyle them.
 */
namespace Com.CyveDex.ResolutionMenu
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ResolutionButton : MonoBehaviour
    {
        public Button Button {
            get {
                return this.button;
            }
        }

        public Image ButtonImage {
            get {
                return this.buttonImage;
            }
        }

        public Text ButtonText {
            get {
                return this.buttonText;
            }
        }

        [SerializeField]
        private Button button;

        [SerializeField]
        private Image buttonImage;

        [SerializeField]
        private Text buttonText;

        [SerializeField]
        private ResolutionModalSystem resolutionModalSystemPrefab;

        private void Start()
        {
            // Hands OpenResolutionModalSystem to Utilities.SetAction in Start, after the
            // serialized references are in place.
            Utilities.SetAction(this.button, OpenResolutionModalSystem);
        }

        private void OpenResolutionModalSystem()
        {
            // Each click instantiates a fresh modal; nothing here keeps or reuses an earlier
            // instance.
            var resolutionModalSystem = Instantiate(this.resolutionModalSystemPrefab);
            resolutionModalSystem.gameObject.transform.parent = null;
            resolutionModalSystem.Initialize();
        }
    }
}
