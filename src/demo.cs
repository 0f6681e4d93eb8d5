/*
 * Shows the demo screen: a fade-in from black, then buttons to play the demo, register, or buy.
 * Awake posts a form to ask a server for the price, and the default 14.97 is replaced only if the
 * reply arrives within about five seconds and contains a dot. Play and Register each clear
 * okToClick, which blocks further choices, then fade out to their scene. Buy opens a web page.
 * OnGUI draws a black overlay with fader as its alpha.
 */
using System;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class demo : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUISkin mySkin;
	private float fader = 1f;
	private bool okToClick = true;
	private float price = 14.97f;

	public virtual void Awake()
	{
		StartCoroutine(getPrice());
	}

	public virtual void Start()
	{
		StartCoroutine(doFader("IN"));
	}

	public virtual IEnumerator getPrice()
	{
		string url = "http://games.studio.example/getprice.asp";
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("gameid", 2);
		float elapsed = 0f;
		UnityEngine.WWW download = new UnityEngine.WWW(url, form);
		// Waits one frame at a time until the download completes or five seconds of frame time
		// pass; a timeout leaves the price unchanged.
		while (download.progress < 1f && elapsed < 5f)
		{
			elapsed = elapsed + UnityEngine.Time.deltaTime;
			yield return null;
		}
		if (download.progress >= 1f && download.error == null)
		{
			// The dot test accepts "12.5" but skips a whole number such as "15", so the old price
			// stays.
			if (download.data != null && download.data.IndexOf(".") > -1)
			{
				price = UnityBuiltins.parseFloat(download.data);
			}
		}
	}

	public virtual IEnumerator doFader(string dir)
	{
		if (dir == "IN")
		{
			fader = 1f;
			// A choice (okToClick false) stops the fade-in, so that its fade-out ends in its scene.
			while (fader > 0f && okToClick)
			{
				// Fading at 2 per second takes half a second, for example 30 frames at 60 fps.
				fader = fader - UnityEngine.Time.deltaTime * 2;
				yield return null;
			}
		}
		else if (dir == "OUT")
		{
			fader = 0f;
			while (fader < 1f)
			{
				fader = fader + UnityEngine.Time.deltaTime * 2;
				yield return null;
			}
			UnityEngine.Application.LoadLevel("_title");
		}
		else if (dir == "REGISTER")
		{
			fader = 0f;
			while (fader < 1f)
			{
				fader = fader + UnityEngine.Time.deltaTime * 2;
				yield return null;
			}
			UnityEngine.Application.LoadLevel("_Register");
		}
	}

	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = mySkin;
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - 270, UnityEngine.Screen.height - 56, 250, 46), "Just play the Demo", "Main_Button_Huge_46_dull") && okToClick)
		{
			okToClick = false;
			GameManager.instance.playMenuSound("Normal");
			StartCoroutine_Auto(doFader("OUT"));
		}
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 115, UnityEngine.Screen.height - 56, 230, 46), "Register this Game", "Main_Button_Huge_46_yellow") && okToClick)
		{
			okToClick = false;
			GameManager.instance.playMenuSound("Normal");
			StartCoroutine_Auto(doFader("REGISTER"));
		}
		// This button is not gated by okToClick, so it still works during a fade-out.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(20, UnityEngine.Screen.height - 56, 250, 46), "Buy this game for $" + price, "Main_Button_Huge_46_yellow"))
		{
			GameManager.instance.playMenuSound("Normal");
			UnityEngine.Application.OpenURL("http://games.studio.example/stuntmania.aspx");
		}
		if (fader > 0f)
		{
			UnityEngine.Color color = UnityEngine.GUI.color;
			color.a = fader;
			UnityEngine.GUI.color = color;
			UnityEngine.GUI.Box(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), string.Empty, "black");
		}
	}

	public virtual void Main()
	{
	}
}
