/*
 * Keeps three object pools, for player items, enemies and reward cards, reached through the static
 * _instace. The Push methods deactivate an active object and queue it, or destroy it when its pool
 * already holds maxCount. The Pop methods reuse the oldest pooled object, or instantiate the
 * prefab and wire it to the GameManager and UIManager on this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class LomList:MonoBehaviour
{
    public static LomList _instace;
    public List<GameObject> itemList;
    public List<GameObject> itemList_enemy;
    public List<GameObject> rewaryList;
    public GameObject item;
    public GameObject item_enemy;
    public GameObject rewary;
    /// <summary>
    /// Cap shared by each pool separately; objects pushed past it are destroyed.
    /// </summary>
    public int maxCount = 100;
    GameManager gm;
    UIManager um;

    void Awake()
    {
        _instace = this;
        gm = GetComponent<GameManager>();
        um = GetComponent<UIManager>();
    }

    public void Push(GameObject go)
    {
        
        // Inactive objects are skipped, so pushing one twice (as Gk_outto does with every enemy
        // child) queues it only once.
        if(go.activeSelf)
        {
            if (itemList.Count < maxCount)
            {
                go.SetActive(false);
                itemList.Add(go);
            }
            else
            {
                Destroy(go);
            }
        }  
    }
    public GameObject Pop()
    {
        if (itemList.Count > 0)
        {
            // Takes from the front, so objects are reused in the order they were pooled.
            GameObject go = itemList[0];
            go.SetActive(true);
            go.transform.SetAsLastSibling();
            // Resets scale because Fenlie shrinks side projectiles to 0.2; a reused item would
            // otherwise stay small.
            go.transform.localScale = new Vector2(0.5f,0.5f);
            itemList.RemoveAt(0);
            return go;
        }
        else
        {
            GameObject go = Instantiate(item);
            // Only new instances need wiring; pooled ones keep the um and gm set when they were
            // created.
            Item item1 = go.GetComponent<Item>();
            item1.um = um;
            item1.gm = gm;
            return go;
        } 
    }
    public void Push_Enemy(GameObject go)
    {
        
        if(go.activeSelf)
        {
            if (itemList_enemy.Count < maxCount)
            {
                go.SetActive(false);
                itemList_enemy.Add(go);
            }
            else
            {
                Destroy(go);
            }
        }  
    }
    public GameObject Pop_Enemy()
    {
        if (itemList_enemy.Count > 0)
        {
            GameObject go = itemList_enemy[0];
            go.SetActive(true);
            go.transform.SetAsLastSibling();
            itemList_enemy.RemoveAt(0);
            return go;
        }
        else
        {
            GameObject go = Instantiate(item_enemy);
            Item item1 = go.GetComponent<Item>();
            item1.um = um;
            item1.gm = gm;
            return go;
        } 
    }

    public void Reward_Push(GameObject go)
    {
        
        if(go.activeSelf)
        {
            if (rewaryList.Count < maxCount)
            {
                go.SetActive(false);
                rewaryList.Add(go);
            }
            else
            {
                Destroy(go);
            }
        }  
    }
    public GameObject Reward_Pop()
    {
        if (rewaryList.Count > 0)
        {
            GameObject go = rewaryList[0];
            go.SetActive(true);
            go.transform.SetAsLastSibling();
            go.transform.localScale = new Vector2(0.7f,0.7f);
            rewaryList.RemoveAt(0);
            return go;
        }
        else
        {
            GameObject go = Instantiate(rewary);
            Reward reward = go.GetComponent<Reward>();
            reward.gm = gm;
            return go;
        } 
    }

}
