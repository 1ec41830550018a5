/*
 * Shows a short notice that pulses and then hides itself after 2.5 s. Other code calls TextShow
 * through the static instance set in Awake, and Awake then hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Xinxi_ui : MonoBehaviour
{
	private void Awake()
	{
		Xinxi_ui._instance = this;
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (base.gameObject.activeInHierarchy)
		{
			this.time += Time.deltaTime;
			if (this.time > 2.5f)
			{
				this.time = 0f;
				this.text.color = new Color(255f, 255f, 255f, 0f);
				this.img.color = new Color(255f, 255f, 255f, 0f);
				this.ColorAlpha = 0f;
				base.gameObject.SetActive(false);
				return;
			}
			// Alpha rises at 0.5 per second up to 0.95, then falls toward 0.5. Starting from 0, it
			// peaks near 1.9 s and is about 0.65 when hidden.
			if (this.text.color.a >= 0.95)
			{
				this.fading = true;
			}
			else if (this.text.color.a <= 0.5)
			{
				this.fading = false;
			}
			if (this.fading)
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

	public void TextShow(string txtbase)
	{
		// A call while the notice is visible replaces the text but keeps the running timer.
		base.gameObject.SetActive(true);
		this.text.text = txtbase;
	}

	public static Xinxi_ui _instance;

	public Image img;

	public Text text;

	public float time;

	public float ColorAlpha;

	private bool fading;
}
