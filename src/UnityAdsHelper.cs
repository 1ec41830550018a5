/*
 * Shows rewarded ads and grants the reward chosen when the ad was requested. ShowRewardedVideo
 * stores the id in state, and OnUnityAdsDidFinish reads it back once the ad completes. The reward
 * code uses gm and um, set from outside this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UnityAdsHelper : MonoBehaviour
{
	private void Awake()
	{
		UnityAdsHelper._instance = this;
	}

	private void Start()
	{
		// The second argument turns on Unity Ads test mode.
		Advertisement.Initialize(this.androidGameID, true);
	}

	public void ShowRewardedVideo(int id)
	{
		this.state = id;
		if (Advertisement.IsReady(this.myPlacementId))
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = this.OnUnityAdsDidFinish;
			Advertisement.Show(this.myPlacementId, showOptions);
			return;
		}
		Xinxi_ui._instance.TextShow("广告未加载成功，请检查网络并等待一会儿");
	}

	public void OnUnityAdsDidFinish(ShowResult showResult)
	{
		if (showResult == ShowResult.Finished)
		{
			// 0 revives: full health, every enemy back to the pool, and the panel slid away. 1
			// pays 5 coins and 2 pays 2.
			switch (this.state)
			{
			case 0:
				this.gm.hp = this.gm.hp_max;
				this.um.hptxtUpdate();
				for (int i = 0; i < this.gm.Itemcos_enmy.transform.childCount; i++)
				{
					LomList._instace.Push_Enemy(this.gm.Itemcos_enmy.transform.GetChild(i).gameObject);
				}
				iTween.MoveTo(this.um.Xiaoxiobj, this.um.leftpos.position, 1f);
				break;
			case 1:
				this.um.Money(5);
				break;
			case 2:
				this.um.Money(2);
				break;
			}
			Xinxi_ui._instance.TextShow("感谢观看！您的观看就是对作者最大的支持！作者在此谢过！");
			return;
		}
		// A skipped ad pays nothing.
		if (showResult == ShowResult.Skipped)
		{
			Xinxi_ui._instance.TextShow("广告被跳过");
			return;
		}
		if (showResult == ShowResult.Failed)
		{
			Debug.LogWarning("The ad did not finish due to an error.");
		}
	}

	private IEnumerator ShowBannerWhenReady()
	{
		// Polls every 0.5 s until the placement is ready.
		while (!Advertisement.IsReady(this.myPlacementId))
		{
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Show(this.myPlacementId);
	}

	public void OnUnityAdsDidError(string message)
	{
	}

	public void OnUnityAdsDidStart(string placementId)
	{
	}

	public static UnityAdsHelper _instance;

	public string androidGameID = "YOUR_UNITY_ADS_GAME_ID";

	public string myPlacementId = "rewardedVideo";

	public int state;

	public GameManager gm;

	public UIManager um;
}
