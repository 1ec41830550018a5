/*
 * Tracks score, combo, health text and coins, and shows the end-of-run panel. Every score change
 * goes through hptxtUpdate, which also checks for death. Coins are reloaded from the save before
 * each change and saved after it, and the total decides which buttons can be used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public void Star()
	{
		this.moneytxt.text = this.money.ToString();
		// The bonus animation plays when time is below the parsed network value. An empty value
		// skips the check, and a non-numeric one makes int.Parse throw.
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

	public void Anim_jihuo(bool bo)
	{
		this.jinbi_anim.SetBool("Jihuo", bo);
	}

	private void Update()
	{
		if (this.Combo_time > 0f)
		{
			// The 6 s combo window counts down, and reaching 0 ends the combo.
			this.Combo_time = Mathf.Clamp(this.Combo_time - Time.deltaTime, 0f, 6f);
			if (this.Combo_time <= 0f)
			{
				this.Combo = 0;
				this.ComboTxt.text = "";
			}
		}
	}

	public void hptxtUpdate()
	{
		if (this.gm.hp <= 0)
		{
			iTween.MoveTo(this.Xiaoxiobj, this.middlepos.position, 1f);
			// This is checked before Xiaoxi raises integral_max. If Xiaoxi ran first, a new record
			// could never show jilu or pay its 2 coins.
			if (this.integral > this.integral_max)
			{
				this.jilu.SetActive(true);
				this.Money(2);
			}
			else
			{
				this.jilu.SetActive(false);
			}
			this.Xiaoxi();
			LoadGame._instance.SaveGame(0);
		}
		this.hptxt.text = this.gm.hp + "/" + this.gm.hp_max;
		this.integraltxt.text = "积分:" + this.integral;
	}

	public void IntegralUp(int stretch = 0)
	{
		if (this.gm.gk_id == 1)
		{
			// Only level 1 scores here; stretch 2 gives 60 points.
			this.integral += 20 * (1 + stretch);
			this.hptxtUpdate();
		}
	}

	public void Combonum(int num)
	{
		this.Combo_time = 6f;
		this.Combo += num;
		this.ComboTxt.text = this.Combo.ToString();
		this.Combo_anim.SetTrigger("Play");
		this.integral += 10;
		this.hptxtUpdate();
	}

	public void Money(int num = 0)
	{
		try
		{
			// If loading fails, the current field value is kept.
			this.money = LoadGame._instance.LoadMoney();
		}
		catch
		{
		}
		this.money += num;
		this.moneytxt.text = this.money.ToString();
		LoadGame._instance.SaveGame(0);
		// At 3 coins all buttons are enabled; at 2, btn[3] is disabled; at 0, all four are
		// disabled.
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

	public void Xiaoxi()
	{
		if (this.integral > this.integral_max)
		{
			this.integral_max = this.integral;
		}
		this.integral_txt.text = this.integral.ToString();
		this.integralmax_txt.text = this.integral_max.ToString();
	}

	private void Awake()
	{
		this.gm = base.GetComponent<GameManager>();
	}

	public Transform middlepos;

	public Transform leftpos;

	public Transform Rightpos;

	public GameObject Xiaoxiobj;

	public GameObject jilu;

	public Animator Combo_anim;

	public Text ComboTxt;

	public int Combo;

	public float Combo_time;

	public int integral;

	public int integral_max;

	public int time;

	public int money;

	public Text moneytxt;

	public Text integraltxt;

	public Text integral_txt;

	public Text integralmax_txt;

	public Text hptxt;

	public GameObject CombatUI;

	public GameObject MiddleUI;

	public Animator jinbi_anim;

	public List<Button> btn;

	private GameManager gm;
}
