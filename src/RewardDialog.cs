/*
 * Fills the regular and double labels with the reward and with twice the reward, each followed by
 * icon 0 of the textIcons sprite asset.
 */
using TMPro;
using UnityEngine;

public class RewardDialog : MonoBehaviour
{
    public TextMeshProUGUI regularRewardText;
    public TextMeshProUGUI doubleRewardText;

    public void DisplayDialog(ulong reward)
    {
        regularRewardText.text = reward.ToString() + "<size=80%><sprite=\"textIcons\" index=0>"; 
        doubleRewardText.text = (reward * 2).ToString() + "<size=80%><sprite=\"textIcons\" index=0>";
    }
}
