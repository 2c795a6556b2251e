/*
 * Holds the skin list and the selected skinId loaded from PlayerPrefs. It sets up every shop entry
 * at start, and GetSkin falls back to the first skin when no id matches.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {

	public static SkinManager _instance;

	public Skin[] skins;
	public int skinId;

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		skinId = PlayerPrefs.GetInt("CURRENT_SKIN");

		foreach (Skin skin in skins) {
			skin.SetUpSkin ();
			if (skin.id == skinId) {
				skin.buttonText.text = "当前选择";
			}
		}
	}

	public Skin GetSkin()
	{
		foreach (Skin skin in skins) {
			if (skin.id == skinId) {
				return skin;
			}
		}
		return skins [0];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
