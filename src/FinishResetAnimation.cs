/*
 * Forwards an animation's end, through FinishTravel, to the assigned controller's OnAnimationEnd.
 */
using HamsterZombies.UI;
using UnityEngine;

public class FinishResetAnimation : MonoBehaviour
{
    public TimeTravelPanelController travelController;

    public void FinishTravel()
    {
        travelController.OnAnimationEnd();
    }
}
