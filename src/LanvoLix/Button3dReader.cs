/*
 * Each frame casts a ray through the main camera from MousePosConverter's adjusted mouse position
 * against buttonLayers. It keeps selectedButton3d as the hovered Button3d, unhovering the old
 * button before hovering a new one, and sends a left click to whichever button is still selected.
 */
using UnityEngine;

namespace LanvoLix
{
    public class Button3dReader : MonoBehaviour
    {
        public LayerMask buttonLayers;
        public Button3d selectedButton3d;


        private void Update()
        {
            InputUpdate();
        }

        public void InputUpdate()
        {
            var mousePos = MousePosConverter.main.actualMousePosition;
            var ray = Camera.main.ScreenPointToRay(new Vector3(mousePos.x, mousePos.y));
            var hits = Physics.RaycastAll(ray, Mathf.Infinity, buttonLayers);

            foreach (var hit in hits)
            {
                var button = hit.transform.GetComponent<Button3d>();
                if (button != null && button != selectedButton3d)
                {
                    if (selectedButton3d != null) { selectedButton3d.OnUnhover(); }
                    selectedButton3d = button;
                    button.OnHover();
                    break;
                }
            }

            // Only a frame with no hits at all clears the selection; hits on objects without
            // Button3d leave it as it was.
            if (hits.Length == 0)
            {
                if (selectedButton3d != null) { selectedButton3d.OnUnhover(); }
                selectedButton3d = null;
            }

            if (Input.GetMouseButtonDown(0) && selectedButton3d != null)  { selectedButton3d.OnClick(); }
        }
    }
}
