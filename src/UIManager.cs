using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x020000B5 RID: 181
public class UIManager : MonoBehaviour
{
	// Token: 0x06000A61 RID: 2657 RVA: 0x00046940 File Offset: 0x00044B40
	public void Star()
	{
		this.moneytxt.text = this.money.ToString();
		// The daily animation turns on only when the saved time is earlier than NetworkTime's
		// monthAndDay, parsed as an integer; an empty value leaves the animation unchanged.
		if (NetworkTime._instance.monthAndDay != null && NetworkTime._instance.monthAndDay != "")
		{
			if (this.time < int.Parse(NetworkTime._instance.monthAndDay))
			{
				this.Anim_jihuo(true);
			}
			else
			{
				this.Anim_jihuo(false);
			}
		}
	}

	// Token: 0x06000A62 RID: 2658 RVA: 0x00010ABC File Offset: 0x0000ECBC
	public void Anim_jihuo(bool bo)
	{
		this.jinbi_anim.SetBool("Jihuo", bo);
	}

	// Token: 0x06000A63 RID: 2659 RVA: 0x000469BC File Offset: 0x00044BBC
	private void Update()
	{
		// Combo_time counts down from 6 s; on reaching zero the combo resets and its text clears.
		if (this.Combo_time > 0f)
		{
			this.Combo_time = Mathf.Clamp(this.Combo_time - Time.deltaTime, 0f, 6f);
			if (this.Combo_time <= 0f)
			{
				this.Combo = 0;
				this.ComboTxt.text = "";
			}
		}
	}

	// Token: 0x06000A64 RID: 2660 RVA: 0x00010ACF File Offset: 0x0000ECCF
	public void hptxtUpdate()
	{
		// At zero or less health this shows the end panel, flags a new record with a 2-coin
		// reward, then saves.
		if (this.gm.hp <= 0)
		{
			iTween.MoveTo(this.Xiaoxiobj, this.middlepos.position, 1f);
			if (this.integral > this.integral_max)
			{
				this.jilu.SetActive(true);
				this.Money(2);
			}
			else
			{
				this.jilu.SetActive(false);
			}
			// Xiaoxi must run after the record check, because it raises integral_max to integral.
			this.Xiaoxi();
			LoadGame._instance.SaveGame(0);
		}
		this.hptxt.text = this.gm.hp + "/" + this.gm.hp_max;
		this.integraltxt.text = "积分:" + this.integral;
	}

	// Token: 0x06000A65 RID: 2661 RVA: 0x00010B09 File Offset: 0x0000ED09
	public void IntegralUp(int stretch = 0)
	{
		// Scoring only counts when gk_id is 1; each hit gives 20 × (1 + stretch), e.g. stretch 2
		// gives 60.
		if (this.gm.gk_id == 1)
		{
			this.integral += 20 * (1 + stretch);
			this.hptxtUpdate();
		}
	}

	// Token: 0x06000A66 RID: 2662 RVA: 0x00046A44 File Offset: 0x00044C44
	public void Combonum(int num)
	{
		// Every combo hit also adds a flat 10 points and restarts the 6 s window.
		this.Combo_time = 6f;
		this.Combo += num;
		this.ComboTxt.text = this.Combo.ToString();
		this.Combo_anim.SetTrigger("Play");
		this.integral += 10;
		this.hptxtUpdate();
	}

	// Token: 0x06000A67 RID: 2663 RVA: 0x00046AB0 File Offset: 0x00044CB0
	public void Money(int num = 0)
	{
		// The saved balance is reloaded first so num is applied to the stored value; if the load
		// throws, the in-memory value is used.
		try
		{
			this.money = LoadGame._instance.SetMoney();
		}
		catch
		{
		}
		this.money += num;
		this.moneytxt.text = this.money.ToString();
		LoadGame._instance.SaveGame(0);
		// btn[3] needs 3 coins, the cost in Tanshe.Fuzhu_up; btn[0] to btn[2] need more than 0.
		if (this.money < 3)
		{
			this.btn[3].interactable = false;
		}
		else
		{
			this.btn[3].interactable = true;
		}
		if (this.money <= 0)
		{
			this.btn[0].interactable = false;
			this.btn[1].interactable = false;
			this.btn[2].interactable = false;
			return;
		}
		this.btn[0].interactable = true;
		this.btn[1].interactable = true;
		this.btn[2].interactable = true;
	}

	// Token: 0x06000A68 RID: 2664 RVA: 0x00046BA8 File Offset: 0x00044DA8
	public void Xiaoxi()
	{
		if (this.integral > this.integral_max)
		{
			this.integral_max = this.integral;
		}
		this.integral_txt.text = this.integral.ToString();
		this.integralmax_txt.text = this.integral_max.ToString();
	}

	// Token: 0x06000A69 RID: 2665 RVA: 0x00010B31 File Offset: 0x0000ED31
	private void Awake()
	{
		this.gm = base.GetComponent<GameManager>();
	}

	// Token: 0x04000713 RID: 1811
	public Transform middlepos;

	// Token: 0x04000714 RID: 1812
	public Transform leftpos;

	// Token: 0x04000715 RID: 1813
	public Transform Rightpos;

	// Token: 0x04000716 RID: 1814
	public GameObject Xiaoxiobj;

	// Token: 0x04000717 RID: 1815
	public GameObject jilu;

	// Token: 0x04000718 RID: 1816
	public Animator Combo_anim;

	// Token: 0x04000719 RID: 1817
	public Text ComboTxt;

	// Token: 0x0400071A RID: 1818
	public int Combo;

	// Token: 0x0400071B RID: 1819
	public float Combo_time;

	// Token: 0x0400071C RID: 1820
	public int integral;

	// Token: 0x0400071D RID: 1821
	public int integral_max;

	// Token: 0x0400071E RID: 1822
	public int time;

	// Token: 0x0400071F RID: 1823
	public int money;

	// Token: 0x04000720 RID: 1824
	public Text moneytxt;

	// Token: 0x04000721 RID: 1825
	public Text integraltxt;

	// Token: 0x04000722 RID: 1826
	public Text integral_txt;

	// Token: 0x04000723 RID: 1827
	public Text integralmax_txt;

	// Token: 0x04000724 RID: 1828
	public Text hptxt;

	// Token: 0x04000725 RID: 1829
	public GameObject CombatUI;

	// Token: 0x04000726 RID: 1830
	public GameObject MiddleUI;

	// Token: 0x04000727 RID: 1831
	public Animator jinbi_anim;

	// Token: 0x04000728 RID: 1832
	public List<Button> btn;

	// Token: 0x04000729 RID: 1833
	private GameManager gm;
}
