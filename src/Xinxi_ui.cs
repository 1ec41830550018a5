using UnityEngine;
using UnityEngine.UI;

// Token: 0x0200015C RID: 348
public class Xinxi_ui : MonoBehaviour
{
	// Token: 0x06000D35 RID: 3381 RVA: 0x000590B2 File Offset: 0x000572B2
	private void Awake()
	{
		// Hidden at Awake; TextShow re-enables it, and Update only runs while it is active.
		Xinxi_ui._instance = this;
		base.gameObject.SetActive(false);
	}

	// Token: 0x06000D36 RID: 3382 RVA: 0x0005955C File Offset: 0x0005775C
	private void Update()
	{
		if (base.gameObject.activeInHierarchy)
		{
			this.time += Time.deltaTime;
			// The message hides 2.5 s after it appears; alpha is zeroed so the next showing starts
			// transparent.
			if (this.time > 2.5f)
			{
				this.time = 0f;
				this.text.color = new Color(255f, 255f, 255f, 0f);
				this.img.color = new Color(255f, 255f, 255f, 0f);
				this.ColorAlpha = 0f;
				base.gameObject.SetActive(false);
				return;
			}
			// Alpha rises at 0.5 per second until it reaches 0.95, then falls until it reaches
			// 0.5, so once shown the message pulses and never drops below about half alpha.
			if (this.text.color.a >= 0.95)
			{
				this.aple = true;
			}
			else if (this.text.color.a <= 0.5)
			{
				this.aple = false;
			}
			if (this.aple)
			{
				this.ColorAlpha -= Time.deltaTime / 2f;
			}
			else
			{
				this.ColorAlpha += Time.deltaTime / 2f;
			}
			this.text.color = new Color(255f, 255f, 255f, this.ColorAlpha);
			this.img.color = new Color(0.14901961f, 0.14901961f, 0.14901961f, this.ColorAlpha);
		}
	}

	// Token: 0x06000D37 RID: 3383 RVA: 0x0001454C File Offset: 0x0001274C
	public void TextShow(string txtbase)
	{
		// Calling this while a message is showing replaces the text but does not reset the 2.5 s
		// timer.
		base.gameObject.SetActive(true);
		this.text.text = txtbase;
	}

	// Token: 0x04000CBE RID: 3262
	public static Xinxi_ui _instance;

	// Token: 0x04000CBF RID: 3263
	public Image img;

	// Token: 0x04000CC0 RID: 3264
	public Text text;

	// Token: 0x04000CC1 RID: 3265
	public float time;

	// Token: 0x04000CC2 RID: 3266
	public float ColorAlpha;

	// Token: 0x04000CC3 RID: 3267
	private bool aple;
}
