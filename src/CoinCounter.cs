using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refreshes every frame from the CoinManager, so it needs that instance to exist before this
/// Update runs.
/// </summary>
public class CoinCounter : MonoBehaviour {

	Text text;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		text.text = CoinManager._instance.coins.ToString ();
	}
}
