/*
 * Fetches the current time from a web service once at start and stores today's date in monthAndDay
 * as an eight-digit yyyyMMdd string, which Qiandao and LoadGame parse as an int.
 */
using System.Collections;
using System;
using UnityEngine;
public class NetworkTime : MonoBehaviour
{
    public string monthAndDay="";
    public string url = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
    public static NetworkTime _instance;
    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        StartCoroutine("GetTime");
    }
    IEnumerator GetTime()
    {
        WWW www = new WWW(url);
        yield return new WaitUntil(()=>www.isDone);
        // On an empty reply a message is shown and monthAndDay stays empty, which blocks claiming.
        if(www.text == "" || www.text.Trim() == ""){
            Xinxi_ui._instance.TextShow("请检查网络，否则无法进行每日领取金币。");
        } else {
            // Drops the first two characters and reads the rest as milliseconds since 1970,
            // converted to local time.
            var netDateTime = www.text.Substring(2);
            DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 01, 01)).AddMilliseconds(Convert.ToDouble(netDateTime));

            monthAndDay = dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
            StopCoroutine("GetTime");
        }
        
        
    }
}
