using UnityEngine;
using UnityEngine.UI;

public class StarManager : MonoBehaviour {
	public static StarManager _instance;
	public int starsCollected;
	public Text starsText;

	void Awake()
	{
		_instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// The saved total is the source for level unlocks.
		starsCollected = PlayerPrefs.GetInt ("ALL_STARS");
		SetText ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetText()
	{
		starsCollected = PlayerPrefs.GetInt ("ALL_STARS");

		// Denominator is a fixed display value, not derived from the level count.
		starsText.text = starsCollected + " / 300";
	}
}
