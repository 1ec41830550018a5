using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Token: 0x020000F7 RID: 247
public class UnityAdsHelper : MonoBehaviour
{
	// Token: 0x06000B4F RID: 2895 RVA: 0x000308CB File Offset: 0x0002EACB
	private void Awake()
	{
		UnityAdsHelper._instance = this;
	}

	// Token: 0x06000B50 RID: 2896 RVA: 0x0001167B File Offset: 0x0000F87B
	private void Start()
	{
		Advertisement.Initialize(this.androidGameID, true);
	}

	// Token: 0x06000B51 RID: 2897 RVA: 0x0004FB44 File Offset: 0x0004DD44
	public void ShowRewardedVideo(int id)
	{
		// The state is stored before showing so the result callback knows which reward to grant.
		this.state = id;
		if (Advertisement.IsReady(this.myPlacementId))
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = new Action<ShowResult>(this.OnUnityAdsDidFinish);
			Advertisement.Show(this.myPlacementId, showOptions);
			return;
		}
		Xinxi_ui._instance.TextShow("广告未加载成功，请检查网络并等待一会儿");
	}

	// Token: 0x06000B52 RID: 2898 RVA: 0x0004FB9C File Offset: 0x0004DD9C
	public void OnUnityAdsDidFinish(ShowResult showResult)
	{
		if (showResult == ShowResult.Finished)
		{
			switch (this.state)
			{
			// State 0 restores full health, returns every enemy under Itemcos_enmy to the pool and
			// moves the end panel off to the left.
			case 0:
				this.gm.hp = this.gm.hp_max;
				this.um.hptxtUpdate();
				for (int i = 0; i < this.gm.Itemcos_enmy.transform.childCount; i++)
				{
					LomList._instace.Push_Enemy(this.gm.Itemcos_enmy.transform.GetChild(i).gameObject);
				}
				iTween.MoveTo(this.um.Xiaoxiobj, this.um.leftpos.position, 1f);
				break;
			// State 1 grants 5 coins and state 2 grants 2; any other state grants nothing but
			// still shows the thank-you text.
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
		if (showResult == ShowResult.Skipped)
		{
			Xinxi_ui._instance.TextShow("广告被跳过");
			return;
		}
		// Failed shows no message to the player and is only logged.
		if (showResult == ShowResult.Failed)
		{
			Debug.LogWarning("The ad did not finish due to an error.");
		}
	}

	// Token: 0x06000B53 RID: 2899 RVA: 0x0001168E File Offset: 0x0000F88E
	private IEnumerator ShowBannerWhenReady()
	{
		// Polls every 0.5 s until the placement is ready.
		while (!Advertisement.IsReady(this.myPlacementId))
		{
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Show(this.myPlacementId);
		yield break;
	}

	// Token: 0x06000B54 RID: 2900 RVA: 0x0000B6B4 File Offset: 0x000098B4
	public void OnUnityAdsDidError(string message)
	{
	}

	// Token: 0x06000B55 RID: 2901 RVA: 0x0000B6B4 File Offset: 0x000098B4
	public void OnUnityAdsDidStart(string placementId)
	{
	}

	// Token: 0x0400096F RID: 2415
	public static UnityAdsHelper _instance;

	// Token: 0x04000970 RID: 2416
	public string androidGameID = "YOUR_UNITY_ADS_GAME_ID";

	// Token: 0x04000971 RID: 2417
	public string myPlacementId = "rewardedVideo";

	// Token: 0x04000972 RID: 2418
	public int state;

	// Token: 0x04000973 RID: 2419
	public GameManager gm;

	// Token: 0x04000974 RID: 2420
	public UIManager um;
}
