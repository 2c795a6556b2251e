/*
 * Shows a coloured message over a dark background that fades in, holds for duration seconds, then
 * fades out. A static _instance lets any component call ShowMessage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MessageHandler : MonoBehaviour {

	public static MessageHandler _instance;

	public Text messageText;
	public Image backgroundImage;

	string prevText = string.Empty;

	void Awake()
	{
		_instance = this;
	}

	public void ShowMessage(string text,float duration, Color c)
	{
		// Repeats of the text being shown are ignored until the fade-out ends and prevText is
		// cleared.
		if (prevText == text) {
			return;
		} else {
			prevText = text;
		}

		messageText.text = text;

		// Cancels any running fade, so a new message restarts from alpha 0.
		StopAllCoroutines ();
		StartCoroutine (MessageCoroutine(text, duration, c));
	}

	IEnumerator MessageCoroutine(string text,float duration, Color c)
	{
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime * 3;
			messageText.color = new Color (c.r,c.g,c.b, t);
			// The background peaks at alpha 1 / 1.2 ≈ 0.83.
			backgroundImage.color = new Color (0, 0, 0, t/1.2f);
			yield return null;
		}
		yield return new WaitForSeconds (duration);
		while (t > 0) {
			t -= Time.deltaTime * 3;
			messageText.color = new Color (c.r, c.g, c.b, t);
			backgroundImage.color = new Color (0, 0, 0, t/1.2f);
			yield return null;
		}

		messageText.color = new Color (1, 1, 1, 0);
		backgroundImage.color = new Color (0, 0, 0, 0);

		prevText = string.Empty;
	}
}
