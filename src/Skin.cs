using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one shop entry. Ownership is stored in PlayerPrefs under "SKIN" plus id. Clicking an
/// owned skin selects it and saves CURRENT_SKIN. Clicking an unowned one buys it if the coins cover
/// price.
/// </summary>
public class Skin : MonoBehaviour {
	public int id;
	public int price;

	public Text buttonText;
	public GameObject coin;

	public Vector3 offset;
	public Image skinImage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	bool IsPurchased()
	{
		if (PlayerPrefs.GetInt ("SKIN" + id) == 1)

			return true;

		else

			return false;
	}

	public void SetUpSkin()
	{
		if (IsPurchased ()) {
			buttonText.text = "以拥有";
			coin.SetActive (false);
			buttonText.transform.localPosition = new Vector3 (0f, 5.8f, 0f);
		} else {
			buttonText.text = price.ToString ();
			coin.SetActive (true);
		}
	}

	public void OnClickButton()
	{
		if (IsPurchased ()) {
			// Relabels the previously selected skin before skinId moves to this one.
			SkinManager._instance.GetSkin ().buttonText.text = "以拥有";

			SkinManager._instance.skinId = id;
			buttonText.text = "当前选择";

			PlayerPrefs.SetInt ("CURRENT_SKIN", id);
		} else {
			if (CoinManager._instance.coins>=price) {
				// AddCoins with a negative value deducts the price and also saves the new balance.
				CoinManager._instance.AddCoins (-price);

				PlayerPrefs.SetInt ("SKIN" + id, 1);
				SetUpSkin ();

				MessageHandler._instance.ShowMessage ("成功购买", 2.0f, Color.green);
			} else {
				MessageHandler._instance.ShowMessage ("你没有足够的硬币 :(",2.0f, Color.red);
			}
		}
	}
}
