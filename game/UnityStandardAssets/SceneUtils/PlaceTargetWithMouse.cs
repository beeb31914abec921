/*
 * On each left click, moves this object to where a ray from the main camera through the cursor
 * hits a collider. It then passes its transform to the SetTarget handler on the target object.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    /// <summary>
    /// Simple script to place GameObject under mouse click position where it hits a Collider
    /// </summary>
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;


        private void Update()
        {
            if (! Input.GetMouseButtonDown(0))
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit))
            {
                return;
            }

            // Offsets the object along the surface normal, so with the default of 1.5 it sits 1.5
            // units off the surface instead of inside it.
            transform.position = hit.point + (hit.normal*surfaceOffset);
            if (setTargetOn != null)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
