/*
 * Fits the game to narrow screens by scaling this object uniformly on all axes and storing the
 * factor in the static ScaledSize.
 */
using UnityEngine;

namespace HamsterZombies.UI
{
    public class GameScaler : MonoBehaviour
    {
        public static float ScaledSize { get; private set; }
        
        private void Awake()
        {
            var gameSize = 0.5625f;
            var screenRatio = (float) Screen.width / Screen.height;
            // Example: a 1080×2340 screen gives 0.4615 / 0.5625 ≈ 0.82.
            var normalScale = screenRatio / gameSize;
            // Ratios of 0.5625 and up keep scale 1.
            var currentScale = screenRatio < gameSize ? normalScale : 1; 
            transform.localScale = new Vector3(currentScale, currentScale, currentScale);
            ScaledSize = currentScale;
        }
    }
}
