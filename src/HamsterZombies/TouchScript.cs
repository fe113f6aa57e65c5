/*
 * Moves the object it is on to the point the player holds inside the "shootingArea" layer, shifted
 * by X and Y offsets from the settings. UpdateTarget reads the held input, ignored during grid
 * placement, sets a target if the shifted point hits that layer, and then moves.
 */
using HamsterZombies;
using UnityEngine;

namespace HamsterZombies
{
    public class TouchScript : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance shares them; Start loads them again from PlayerPrefs.
        /// </summary>
        public static float YIncrease = GameConfig.Base_ManualYPos;
        public static float XIncrease = GameConfig.Base_ManualXPos;
        public float speed = 10000f;
        public Vector3 targetPos;
        public bool isMoving;
        public MapGrid.Point SavedPos;

        private int raycastLayer;

        void Start()
        {
            targetPos = transform.position;
            isMoving = false;
            SavedPos.X = -1;
            SavedPos.Y = -1;
            XIncrease = PlayerPrefs.GetFloat(HamsterZombies.Common.Consts.Settings_Horizontal_Manual, GameConfig.Base_ManualXPos);
            YIncrease = PlayerPrefs.GetFloat(HamsterZombies.Common.Consts.Settings_Vertical_Manual, GameConfig.Base_ManualYPos);
            raycastLayer = LayerMask.GetMask("shootingArea");
        }

        public bool UpdateTarget()
        {
            var hasTarget = false;
            if (Input.GetMouseButton(0) && !Player.Instance.ManualWeaponManager.GridPlacemantMode)
            {
                hasTarget = SetTarggetPosition();
            }

            if (isMoving)
            {
                MoveObject();
            }

            return hasTarget;
        }

        private bool SetTarggetPosition()
        {
            // The offsets are applied before the raycast, so the hit test uses the shifted point
            // rather than the touch itself.
            Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchPosition.y += YIncrease;
            touchPosition.x += XIncrease;

            RaycastHit2D hit;
            hit = Physics2D.Raycast(touchPosition, Vector3.forward, 2.0f, raycastLayer);

            if (hit.collider != null)
            {
                // A hit point gets z of -0.5 before it becomes the target.
                touchPosition.z = -0.5f;
                targetPos = touchPosition;
                isMoving = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Jumps to the target in one step, so isMoving clears in the same call.
        /// </summary>
        private void MoveObject()
        {
            transform.position = targetPos;

            if (transform.position == targetPos)
            {
                isMoving = false;
            }
        }
    }
}
