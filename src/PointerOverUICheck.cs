/*
 * Reports whether the pointer is over UI. On touch-capable devices it raycasts the first active
 * touch through the current EventSystem and returns true on any hit. Elsewhere it asks the
 * EventSystem about the mouse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
 
public static class PointerOverUICheck {
    public static bool Check() {
        if (Input.touchSupported) {
            foreach (Touch touch in Input.touches) {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = new Vector2(touch.position.x, touch.position.y);
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                return results.Count > 0;
            }
        }
        else {
            return EventSystem.current.IsPointerOverGameObject();
        }
        // Reached only on touch devices with no active touches: the mouse decides.
        return EventSystem.current.IsPointerOverGameObject();
    }
}
