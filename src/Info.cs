/*
 * Loads reward definitions from a text asset into a dictionary keyed by id at Awake, and serves
 * lookups through the static _instance used by GameManager and Reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Info : MonoBehaviour
{
    public static Info _instance;

    public TextAsset Rewarditem;
    Dictionary<int, plot> infoDict_plot = new Dictionary<int, plot>();

    void Awake()
    {
        _instance = this;
        Initplot();
    }

    public plot GetplotInfoById(int id)
    {
        plot info = null;
        // Returns null for an unknown id; both callers treat that as no reward.
        infoDict_plot.TryGetValue(id, out info);
        return info;
    }

    //解析plot文件数据
    void Initplot()
    {
        string s = Rewarditem.text;
        // Each line must read id,name,describe,money,num. A blank line, a missing field, a
        // non-numeric number or a repeated id throws and stops loading.
        string[] lines = s.Split('\n');
        foreach (string line in lines)
        {
            string[] splits = line.Split(',');
            plot skillInfo = new plot();
            skillInfo.id = int.Parse(splits[0]);
            skillInfo.name = splits[1];
            skillInfo.describe = splits[2];
            skillInfo.money = int.Parse(splits[3]);
            skillInfo.num = int.Parse(splits[4]);
            infoDict_plot.Add(skillInfo.id, skillInfo);
        }
    }
}
public class plot
{
    public int id;
    public string name;
    public string describe;
    public int money;
    public int num;
}
