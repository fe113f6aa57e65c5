/*
 * Shows a row of day slots under this object and marks where the next two bosses fall.
 * ProgressTimer asks Player for the gap to the first boss, then for the gap from the day after it
 * to the second boss. It walks nine child slots from last to first and puts a boss indicator in
 * place of each matching slot. Every slot ends up active and sorted by day. ShowBossAdd toggles
 * one image on the first indicator.
 */
using UnityEngine;
using UnityEngine.UI;
using HamsterZombies;
using HamsterZombies.Scriptables;

public class BossTimer : MonoBehaviour
{
    [SerializeField]
    private Transform[] _BossIndicator;

    [SerializeField]
    private Sprite _HighligthedDay;
    [SerializeField]
    private Sprite _NormalDay;

    private int _MaxDays = 9;

    public void ProgressTimer()
    {
        ZombieObject[] bosses = new ZombieObject[2];
        System.Collections.Queue sortedTransforms = new System.Collections.Queue();
        Transform currentTransform;

        int day = HamsterZombies.Model.PlayerState.GameState.Day;
        // Worked example: on day 3, a first gap of 2 puts the first indicator in slot 2. If the
        // call from day 6 returns 4, secondBossTime is 2 + 1 + 4 = 7.
        int firstBossTime = Player.Instance.GetDayToBoss(day, out bosses[0]);
        // secondBossTime is counted from today: the first gap, one day more for the day after
        // that boss, and the gap from that day on.
        int secondBossTime = firstBossTime + 1 + Player.Instance.GetDayToBoss(firstBossTime + day + 1, out bosses[1]);


        // Both indicators are hidden and moved up to the parent first, so while the loop indexes
        // children, only day slots are under this object.
        _BossIndicator[0].gameObject.SetActive(false);
        _BossIndicator[0].SetParent(transform.parent, false);
        _BossIndicator[0].GetComponent<Image>().sprite = bosses[0].bossIndicatorIcon;

        _BossIndicator[1].gameObject.SetActive(false);
        _BossIndicator[1].SetParent(transform.parent, false);
        _BossIndicator[1].GetComponent<Image>().sprite = bosses[1].bossIndicatorIcon;

        // The loop runs downward because a reparented indicator is appended after the existing
        // children, so indices below i still point at day slots. A boss index of 9 or more matches
        // no slot, and that indicator stays hidden under the parent.
        for (int i = _MaxDays - 1; i >= 0; i--)
        {
            transform.GetChild(i).gameObject.SetActive(false);
            if (i == secondBossTime)
            {
                currentTransform = _BossIndicator[1];
                _BossIndicator[1].SetParent(transform, false);
            } 
            else if (i == firstBossTime)
            {
                currentTransform = _BossIndicator[0];
                _BossIndicator[0].SetParent(transform, false);
            }
            else
            {
                currentTransform = transform.GetChild(i);
                // Slot 0 gets the highlighted sprite. Every other plain slot gets the normal one.
                currentTransform.GetComponent<Image>().sprite = (i == 0 ? _HighligthedDay : _NormalDay);
            }

            sortedTransforms.Enqueue(currentTransform);
        }

        // The queue holds slots 8 down to 0, and each dequeued item is moved to the front. Slot 0
        // therefore ends first, and the replaced, inactive day slots sit behind the nine active
        // items.
        do
        {
            currentTransform = sortedTransforms.Dequeue() as Transform;
            currentTransform.gameObject.SetActive(true);
            currentTransform.SetAsFirstSibling();

        } while (sortedTransforms.Count > 0);
    }

    public void ShowBossAdd(bool on)
    {
        // Only the first indicator's first child is toggled.
        _BossIndicator[0].GetChild(0).GetComponent<Image>().enabled = on;
    }
}
