/*
 * Handles the daily money claim. Show grants 5 money at most once per date, saves with a date
 * stamp, and shows this panel, which Update hides after 5 seconds.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;
public class Qiandao : MonoBehaviour
{
    public float time;
    public UIManager um;
    public void Show()
    {
        if(NetworkTime._instance.monthAndDay != null && NetworkTime._instance.monthAndDay != ""){
            // yyyyMMdd ints order like dates, so a smaller stored value means the last claim was
            // on an earlier day.
            if(um.time < Int32.Parse(NetworkTime._instance.monthAndDay)) {
                gameObject.SetActive(true);
                um.Money(5);
                // Passing 1 makes CreateSaveGo stamp today's date, which blocks another claim
                // today.
                LoadGame._instance.SaveGame(1);
                um.Anim_jihuo(false);
            } else {
                Xinxi_ui._instance.TextShow("今日已领取过了，明天再来吧。");
            }
        } else {
            Xinxi_ui._instance.TextShow("请检查网络并等待一会儿。");
        }
        
    }

    void Update()
    {
         if(gameObject.activeInHierarchy)
        {
            time += Time.deltaTime;
            if (time > 5)
            {
                time = 0;
                gameObject.SetActive(false);
            }
        }
    }
}
