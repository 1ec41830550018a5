/*
 * Drives one pooled sprite that is either an enemy (tag Enemy) falling at speed_enemy or a player
 * projectile (tag Player) launched from a Tanshe. Projectiles carry their own copies of
 * GameManager's upgrade counters. stretch counts bounces left on solid hits, through counts
 * pierces left on trigger hits, and split makes them spawn smaller side projectiles on contact
 * while it is above zero. A projectile removes an enemy only when its ID beats the enemy's in the
 * cycle 0 over 1, 1 over 2, 2 over 0; it then scores through UIManager and tells GameManager to
 * recount the field.
 */
using UnityEngine;
using System.Collections.Generic;
public class Item : MonoBehaviour
{
    public int ID;
    public int stretch;//道具能力延长
    public int through;//道具能力穿透
    public int split;//道具能力分列
    public GameObject tanshe;
    /// <summary>
    /// While true, collision and trigger handling ignore this projectile; OnEnable sets it for
    /// items with a tanshe, and Fenlie clears it on side projectiles.
    /// </summary>
    public bool Star;
    public List<Sprite> spritelist;
    public float speed_enemy;
    public float speedmax_enemy;
    public Vector3 v3;
    Rigidbody2D rb;
    SpriteRenderer img;
    public UIManager um;
    public GameManager gm;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        img = GetComponent<SpriteRenderer>(); 
    }

    void OnEnable()
    {
        if (tanshe)
        {
            transform.position = tanshe.transform.position;
            Star = true;
        }
        else
        {
            speedmax_enemy = 0;
        }
       
        // Cleared so a reused item does not keep an earlier launch velocity.
        v3 = new Vector3(0, 0, 0);
    }

    void FixedUpdate()
    {
        // A nonzero v3 replaces the physics velocity every step at a tenth of its size: v3 (25,0)
        // gives 2.5 units per second sideways.
        if(v3 != new Vector3(0, 0, 0))
        {
            rb.velocity = v3*0.1f;
        }
        if(gameObject.tag == "Enemy")
        {
            // Enemies always fall straight down, overriding any v3.
            rb.velocity = Vector2.down * speed_enemy;
        }
    }

    //改变道具显示
    public void Setid(int id)
    {
        // Copies the upgrade levels in force at spawn time, so an upgrade picked later leaves
        // items already out unchanged.
        if (gm)
        {
            stretch = gm.stretch;
            through = gm.through;
            split = gm.split;
        }
        ID = id;
        // id must be a valid index into spritelist; the spawner uses 0 to 2.
        img.sprite = spritelist[id];
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        //给敌人的碰撞处理
        if (transform.tag == "Enemy")
        {
            if (coll.transform.tag == "Wall")
            {
                // An enemy that reaches a wall is pooled, the field is recounted, and one hp is
                // lost while hp is above zero.
                LomList._instace.Push_Enemy(gameObject);
                gm.Itemenemy_count();
                if (gm.hp > 0)
                {
                    gm.hp -= 1;
                    um.hptxtUpdate();
                }
            }
        }

        //给道具碰撞处理
        if (transform.tag == "Player")
        {
            if (!Star)
            {
                if (split > 0)
                {
                    Fenlie();
                }

                // Clearing v3 stops FixedUpdate from overwriting velocity, so the physics bounce
                // velocity stands.
                v3 = new Vector3(0, 0, 0);
                // Hits on Dian-tagged objects cost no bounce. Once stretch is 0, the next other
                // hit pools the projectile, and the enemy check below still runs for that hit.
                if (stretch > 0)
                {
                if (coll.transform.tag != "Dian") {
                    stretch -= 1;
                }
                   
                }
                else if (transform.tag == "Player")
                {
                    if (coll.transform.tag != "Dian")
                    {
                        LomList._instace.Push(gameObject);
                    }
                }
                
                //判断道具碰撞到的是不是敌人

                if (coll.transform.tag == "Enemy")
                {
                    //判断道具碰撞到的敌人id对不对
                    if (ID == 0 && coll.gameObject.GetComponent<Item>().ID == 1)
                    {
                        LomList._instace.Push_Enemy(coll.gameObject);
                        gm.Itemenemy_count();
                        if (gm.hp > 0)
                        {
                            // Score is bounces used: gm.stretch 3 with stretch now 1 (the current
                            // hit already counted) gives 2 points.
                            um.IntegralUp(gm.stretch - stretch);//加分
                        }
                        // A correct hit refunds one bounce, capped at gm.stretch: stretch 1
                        // becomes 2 when gm.stretch is 3.
                        stretch = Mathf.Clamp(stretch + 1, 0, gm.stretch); //能力加成
                    }
                    //判断道具碰撞到的敌人id对不对
                    else if (ID == 1 && coll.gameObject.GetComponent<Item>().ID == 2)
                    {
                        LomList._instace.Push_Enemy(coll.gameObject);
                        gm.Itemenemy_count();
                        if (gm.hp > 0)
                        {
                            um.IntegralUp(gm.stretch - stretch);
                        }
                        stretch = Mathf.Clamp(stretch + 1, 0, gm.stretch); 
                    }
                    else if (ID == 2 && coll.gameObject.GetComponent<Item>().ID == 0)
                    {
                        LomList._instace.Push_Enemy(coll.gameObject);
                        gm.Itemenemy_count();
                        if (gm.hp > 0)
                        {
                            um.IntegralUp(gm.stretch - stretch);
                        }
                        stretch = Mathf.Clamp(stretch + 1, 0, gm.stretch); //能力加成
                    }
                }
            }
        }
    }

    //触发器
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (transform.tag == "Player")
        {
            if (!Star)
            {
                if (split > 0)
                {
                    Fenlie();
                }

                if (coll.gameObject.tag == "Wall")
                {
                    // A wall zeroes through, so a piercing projectile is always pooled on a wall.
                    through = 0;
                }

                // Each trigger hit uses one pierce; with none left, the projectile goes back to
                // the pool.
                if (through > 0)
                {
                    through -= 1;
                }
                else if (transform.tag == "Player")
                {
                    LomList._instace.Push(gameObject);
                }

                //判断道具碰撞到的是不是敌人
                if (coll.transform.tag == "Enemy")
                {
                    //判断道具碰撞到的敌人id对不对
                    if (ID == 0 && coll.gameObject.GetComponent<Item>().ID == 1)
                    {
                        LomList._instace.Push_Enemy(coll.gameObject);
                        gm.Itemenemy_count();
                        if (gm.hp > 0)
                        {
                            // Trigger hits score like solid ones but refund nothing.
                            um.IntegralUp(gm.stretch - stretch);
                        }
                    }
                    else if (ID == 1 && coll.gameObject.GetComponent<Item>().ID == 2)
                    {
                        LomList._instace.Push_Enemy(coll.gameObject);
                        gm.Itemenemy_count();
                        if (gm.hp > 0)
                        {
                            um.IntegralUp(gm.stretch - stretch);
                        }
                    }
                    else if (ID == 2 && coll.gameObject.GetComponent<Item>().ID == 0)
                    {
                        LomList._instace.Push_Enemy(coll.gameObject);
                        gm.Itemenemy_count();
                        if (gm.hp > 0)
                        {
                            um.IntegralUp(gm.stretch - stretch);
                        }
                    }
                }
            }
        }
    }


    //分列
    public void Fenlie()
    {
        Item item;
        // Runs gm.split times and lowers this item's own split each time, so a projectile spawned
        // with split equal to gm.split splits only once.
        for (int i = 0; i < gm.split; i++)
        {
            split--;
            item = tanshe.GetComponent<Tanshe>().Itemcreat(false);
            // Side projectiles get split 0 so they never split again.
            item.split = 0;
            item.transform.localScale = new Vector2(0.2f, 0.2f);
            // Even i gives side 1 (right) and odd i gives -1 (left).
            int side = (i + 2) % 2;
            if (side > 0)
            {
                side = -1;
            }
            else
            {
                side = 1;
            }
            if (i < 5)
            {
                // Example: i=0 gives offset (0.5,0) and v3 (25,0); i=3 gives side -1 and i/2=1, so
                // offset (-0.5,-0.5) and v3 (-25,-25).
                item.transform.position = new Vector3(0.5f * side, 0.5f * side * (i / 2), 0) + transform.position;
                item.v3 = new Vector3(25 * side, 25 * side * (i / 2), 0);
            }
            else
            {
                // From i=5 on, the row count restarts. For example, i=5 gives side=-1 and offset
                // (-0.5,-0.5).
                item.transform.localPosition = new Vector3(0.5f * side, 0.5f * side * ((i - 4) / 2 + 1), 0) + transform.localPosition;
                item.v3 = new Vector3(25 * side, 25 * side * ((i - 4) / 2 + 1), 0);
            }
            // Clears Star so the side projectile handles its own hits.
            item.Star = false;
        }
    }
}
