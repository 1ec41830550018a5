/*
 * Runs a play session. Gk_goto starts either endless mode (gk_id 1) or layered level mode (gk_id
 * 2) and launches the coroutines. itemenemycreat spawns pooled enemies every gamespeed seconds,
 * and Gk_outto pools the field and stops every coroutine on this component. The flow state gs is
 * shared with Item, which calls Itemenemy_count after each enemy removal, and with Reward, whose
 * ButtonDown sets it back to GameStart. In level mode enemynum is the remaining spawn budget:
 * Gklayer_add raises it, spawning lowers it, and Update, Itemenemy_count and RewardCreat read it
 * to move between layers and reward screens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameManager: MonoBehaviour
{
    public GameObject item;
    /// <summary>
    /// Parent of spawned enemies. Pooled enemies stay children but are deactivated, so only active
    /// children count as enemies on the field.
    /// </summary>
    public Transform Itemcos_enmy;
    /// <summary>
    /// Parent for reward cards; RewardCreat and Reward.ButtonDown show and hide the reward screen
    /// by toggling its active state.
    /// </summary>
    public Transform Rewardcos;
    public int Item_id;
    /// <summary>
    /// Copied onto each spawned enemy's CircleCollider2D. When true, projectiles meet enemies
    /// through Item.OnTriggerEnter2D (pierce rules); when false, through OnCollisionEnter2D (bounce
    /// rules).
    /// </summary>
    public bool isTrigger;

    public int branch;//道具能力分支
    public int stretch;//道具能力延长
    public int through;//道具能力穿透
    public int split;//道具能力分列
    public int hp;
    public int hp_max;
    /// <summary>
    /// Seconds itemenemycreat waits between spawn waves; Statstart sets it to 5 and Nandu lowers it
    /// step by step down to 1.
    /// </summary>
    public float gamespeed;//道具生成时间间隔
    public float tanshespeed;//弹射速度
    /// <summary>
    /// Upper bound of each new enemy's random fall speed; the lower bound is fixed at 0.2.
    /// </summary>
    public float enemyitemspeed;
    public int enemycountfor;//一次性生成多个
    public int gk_id;
    public int gklayer;//关卡层数
    public int enemynum;//敌人数量
    public Tanshe ts;


    public GameObject Boom;
    public UIManager um;//UI
    public GameState gs;

    void Awake()
    {
        um = GetComponent<UIManager>();
    }

    public void SetItemid(int id)
    {
        // Each item change costs one money. With none left, the request is ignored and Item_id
        // keeps its value.
        if (um.money <= 0)
        {
            return;
        }
        um.Money(-1);
        Item_id = id;
        // When an item is set, it goes back to the player pool before ts.Itemcreat(true) is
        // called.
        if (item != null)
        {
            LomList._instace.Push(item);
            ts.Itemcreat(true);
        }
    }

    void Update()
    {
       
        // In level mode the next layer starts once the spawner has used up this layer's enemy
        // budget and the state is back at GameStart. Itemenemy_count, Reward.ButtonDown or a
        // reward with no card to offer sets that state.
        if (gk_id == 2)
        {
            if (gs == GameState.GameStart && enemynum <= 0)
            {
                Gklayer_add();
            }
        }
    }

     //敌人
    public void Itemenemy_count()
    {
        // Counts only active children, because Push_Enemy deactivates enemies without reparenting
        // them.
        int count = 0;
        for (int i = 0; i < Itemcos_enmy.childCount; i++)
        {
            if (Itemcos_enmy.GetChild(i).gameObject.activeSelf)
            {
                count += 1;
            }
        }
        
        if (gs == GameState.GameUpdate)
        {
            // A layer ends only when its budget is spent and no enemy is left on the field. Every
            // third layer (3, 6, 9) opens the reward screen; the others go to GameStart so that
            // Update starts the next layer.
            if (enemynum == 0 && count == 0)
            {
                if (gklayer % 3 == 0)
                {
                    gs = GameState.GameReward;
                }
                else
                {
                    gs = GameState.GameStart;
                }
            }
        }
        
    }

    //进入关卡
    public void Gk_goto(int id)
    {
        // GameAwake holds until the first spawn wave sets GameUpdate.
        gs = GameState.GameAwake;
        gk_id = id;
        iTween.MoveTo(um.CombatUI, um.middlepos.position, 1.0f);
        iTween.MoveTo(um.MiddleUI, um.leftpos.position, 1.0f);
        // Only endless mode gets score-driven difficulty here; level mode instead gets per-layer
        // budgets and reward rounds.
        if (gk_id == 1)
        {
            StartCoroutine("Nandu");
        }
        else if (gk_id == 2)
        {
            // A level run starts at layer 1, with no budget left over from an earlier run. Called
            // before the spawner starts so the first layer already has an enemy budget.
            gklayer = 0;
            enemynum = 0;
            Gklayer_add();
            StartCoroutine("RewardCreat");
        }
        StartCoroutine("itemenemycreat");
    }
    //关卡结束
    public void Gk_outto()
    {
        gs = GameState.GameEnd;
        // Stats are reset on exit so the next run starts from the defaults.
        Statstart();
        iTween.MoveTo(um.CombatUI, um.Rightpos.position, 1.0f);
        iTween.MoveTo(um.MiddleUI, um.middlepos.position, 1.0f);
        iTween.MoveTo(um.Xiaoxiobj, um.leftpos.position, 1.0f);
        // Every enemy child is offered to the pool; Push_Enemy ignores the ones already inactive,
        // so none is queued twice.
        for (int i = 0; i < Itemcos_enmy.transform.childCount; i++)
        {
            LomList._instace.Push_Enemy(Itemcos_enmy.transform.GetChild(i).gameObject);
        }
        StopAllCoroutines();
    }

    //关卡+1
    public void Gklayer_add()
    {
        // The budget grows by 15 per layer number and is added to what is left. From zero, layer 1
        // adds 15, layer 2 adds 30 and layer 3 adds 45.
        gklayer += 1;
        enemynum += gklayer * 15;
    }

    //状态初始
    public void Statstart()
    {
        branch = 0;
        // Starts at 1, so new projectiles can bounce once, and the stretch reward begins one level
        // up.
        stretch = 1;
        through = 0;
        split = 0;
        ts.fuzhu = false;
        gamespeed = 5;
        um.integral = 0;
        hp = hp_max;
        enemyitemspeed = 0.2f;
        enemycountfor = 1;
        um.hptxtUpdate();
    }
    //开始游戏
    public void GameStart()
    {
        // Nandu is stopped and started again so its thresholds run from 150 against the reset
        // score. A running copy would stay at a later threshold and never reapply the earlier
        // steps to the reset values.
        StopCoroutine("Nandu");
        Statstart();
        for (int i = 0; i < Itemcos_enmy.transform.childCount; i++)
        {
            LomList._instace.Push_Enemy(Itemcos_enmy.transform.GetChild(i).gameObject);
        }
        // The cleared field may end a level layer whose budget is used up.
        Itemenemy_count();
        StartCoroutine("Nandu");
        iTween.MoveTo(um.Xiaoxiobj, um.leftpos.position, 1);
    }

    //游戏难度
    IEnumerator Nandu()
    {
        // Each WaitUntil is checked once per frame, so the steps apply one at a time in this
        // order, at most one per frame.
        yield return new WaitUntil(()=>um.integral > 150);
        gamespeed = 4;
        yield return new WaitUntil(()=>um.integral > 300);
        enemyitemspeed = 0.4f;
        yield return new WaitUntil(()=>um.integral > 500);
        gamespeed = 3;
        yield return new WaitUntil(()=>um.integral > 700);
        stretch += 1;
        enemyitemspeed = 0.6f;
        yield return new WaitUntil(()=>um.integral > 900);
        enemyitemspeed = 0.8f;
        yield return new WaitUntil(()=>um.integral > 1100);
        gamespeed = 2;
        yield return new WaitUntil(()=>um.integral > 1300);
        enemycountfor = 2;
        stretch += 1;
        yield return new WaitUntil(()=>um.integral > 1500);
        enemyitemspeed = 1;
        yield return new WaitUntil(()=>um.integral > 1700);
        enemyitemspeed = 1.2f;
        yield return new WaitUntil(()=>um.integral > 1900);
        gamespeed = 1;
        // From here on, each 200 points past 1900 adds 0.2 to the top fall speed: i=1 waits for
        // more than 2100, and i=2 for more than 2300.
        int i = 1;
        //难度增长
        while (true)
        {
            yield return new WaitUntil(()=>um.integral > 1900 + 200*i);
            i++;
            enemyitemspeed += 0.2f;
        }
    }

    //奖励
    IEnumerator RewardCreat()
    {
        List<int> rewardlist = new List<int>();
        while (true)
        {
            // This condition matches the state Itemenemy_count sets when a third layer is cleared.
            yield return new WaitUntil(()=>gklayer % 3 == 0 && enemynum == 0 && gs == GameState.GameReward);
            Rewardcos.gameObject.SetActive(true);
            rewardlist.Clear();
            // Checks ids 1 to 4; SetId returns 0 for an id that is capped or has no plot entry.
            for (int i = 0; i < 4; i++)
            {
                if (SetId(i + 1) != 0)
                {
                    rewardlist.Add(i + 1);
                }
            }
            // With every upgrade at its cap there is no card to pick, so the level goes straight on.
            if (rewardlist.Count == 0)
            {
                Rewardcos.gameObject.SetActive(false);
                gs = GameState.GameStart;
            }

            // Shows up to three cards. Each draws at random from the eligible ids without removing
            // it, so with two eligible ids both cards can show the same one. The int Random.Range
            // excludes its upper bound, so every index is valid.
            for (int i = 0; i < Mathf.Min(3, rewardlist.Count); i++)
            {
                GameObject go = LomList._instace.Reward_Pop();
                go.transform.SetParent(Rewardcos, false);
                int rewardid = rewardlist[UnityEngine.Random.Range(0, rewardlist.Count)];
                go.GetComponent<Reward>().SetId(rewardid);
            }
            // Waits until the round is over. Without this wait, the reward condition above would
            // still hold and cards would be spawned again every frame. The empty-list branch has
            // already set GameStart, so in that case the wait passes at once.
            yield return new WaitUntil(()=>gs == GameState.GameStart);
        }
    }

    plot iteminfo;
    /// <summary>
    /// Returns the plot id when the upgrade it names is below the entry's num cap, and 0 otherwise
    /// or when the id has no entry.
    /// </summary>
    private int SetId(int id)
    {
        iteminfo = Info._instance.GetplotInfoById(id);
        if (iteminfo == null)
        {
            return 0;
        }
        
        int level = 0;
        switch (iteminfo.id)
        {
            case 1:
                level = stretch;
                break;
            case 2:
                level = through;
                break;
            case 3:
                // branch and split are halved: Reward adds 2 to split per pick, so split 4 is
                // level 2, while branch rises by 1 per pick, so two picks make one level.
                level = branch/2;
                break;
            case 4:
                level = split/2;
                break;
            default:
                break;
        }
        // For example, with num 3, stretch 1 (the Statstart default) is still eligible, but
        // stretch 3 returns 0.
        if(level < iteminfo.num)
        {
            return iteminfo.id;
        }
        return 0;
    }

    //生成敌人
    IEnumerator itemenemycreat()
    {
        int itemid = 1;
        while (true)
        {
            yield return new WaitForSeconds(gamespeed);
            // Spawning pauses once hp reaches 0, or in level mode once the budget is spent, but
            // the loop keeps ticking.
            if (hp > 0 && (gk_id == 1||enemynum > 0))
            {
                // Marks the layer as in progress so that Itemenemy_count can end it later.
                gs = GameState.GameUpdate;
                for (int i = 0; i < enemycountfor ; i++)
                {
                    //从对象池中取物体
                    GameObject go = LomList._instace.Pop_Enemy();
                    go.transform.SetParent(Itemcos_enmy, false);
                    Item item = go.GetComponent<Item>();
                    // The float Random.Range includes both ends; at the starting enemyitemspeed of
                    // 0.2 every enemy falls at 0.2.
                    item.speed_enemy = UnityEngine.Random.Range(0.2f, enemyitemspeed);
                    item.Setid(itemid);
                    // Ids cycle 1, 2, 0, 1, so consecutive enemies rotate through the three kinds.
                    switch (itemid)
                    {
                        case 0:
                            itemid = 1;
                            break;
                        case 1:
                            itemid = 2;
                            break;
                        case 2:
                            itemid = 0;
                            break;
                        default:
                            break;
                    }
                    go.GetComponent<CircleCollider2D>().isTrigger = isTrigger;
                    go.transform.position = new Vector3(UnityEngine.Random.Range(-2.1f,2.1f),5.0f,0.0f);
                    go.layer = 9;
                    // One unit of budget per enemy. With 1 left and 2 per wave, it ends at -1,
                    // which Update's check of <= 0 still treats as spent.
                    enemynum--;
                }
            }
        }
    }
}
