using UnityEngine;

/// <summary>
/// Last object to run Awake becomes the shared instance.
/// </summary>
public class CoinManager : MonoBehaviour {

	public static CoinManager _instance;
	public int coins;

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		// A new save starts with 25 coins.
		coins = PlayerPrefs.GetInt ("COINS", 25);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddCoins(int value)
	{
		coins += value;
		// Saves on every change; negative values spend coins and nothing stops the total going
		// below zero.
		PlayerPrefs.SetInt ("COINS", coins);
	}
}
