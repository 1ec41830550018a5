/*
 * Shows one plot entry as a reward card. Clicking it applies that upgrade to GameManager, sets
 * GameStart, which RewardCreat and Update wait for, and returns all cards to the pool.
 */
using UnityEngine;
using UnityEngine.UI;


public class Reward : MonoBehaviour
{
    //名字 描述 金币 MAX
    public int rewardid;
    public Text nametxt;
    public Text basetxt;
    public Text moneytxt;
    public Text numtxt;
    public int num;
    public int money;
    public GameManager gm;
    plot iteminfo;
    public void SetId(int id)
    {
        iteminfo = Info._instance.GetplotInfoById(id);
        // For an unknown id the card keeps its previous rewardid and texts.
        if (iteminfo == null)
        {
            return;
        }

        rewardid = iteminfo.id;
        nametxt.text = iteminfo.name;
        basetxt.text = iteminfo.describe;
        moneytxt.text = iteminfo.money.ToString();
        money = iteminfo.money;
        numtxt.text = iteminfo.num.ToString();
        num = iteminfo.num;
    }

    public void ButtonDown()
    {
        switch (rewardid)
        {
            case 1:
                gm.stretch += 1;
                break;
            case 2:
                gm.through += 1;
                break;
            case 3:
                gm.branch += 1;
                break;
            case 4:
                // split rises by 2 per pick, matching the split/2 level that GameManager.SetId
                // checks against the cap.
                gm.split += 2;
                break;
            default:
                break;
        }
        gm.gs = GameState.GameStart;
        // The shown cards go back to the pool, so the next reward shows only its own cards.
        for (int i = 0; i < gm.Rewardcos.childCount; i++)
        {
            LomList._instace.Reward_Push(gm.Rewardcos.GetChild(i).gameObject);
        }
        gm.Rewardcos.gameObject.SetActive(false);
    }

}
