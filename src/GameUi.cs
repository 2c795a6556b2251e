/*
 * Runs the in-level HUD and level flow through a static _instance that other components call.
 * Collected stars are counted in starsCollectedNum and lit as gold icons. On completion the count
 * is shown, the player is frozen, a one-time coin reward may be paid and the level's best star
 * count is saved. Next and restart replace currentLevelObj with a fresh prefab instance, and
 * restart also flashes the screen red.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameUi : MonoBehaviour {

	public static GameUi _instance;
	public Player player;
	public GameObject currentLevelObj;

	public GameObject[] goldStars;
	int starsCollectedNum;
	public GameObject levelCompleted;
	public GameObject coinCollectedObject;
	public GameObject[] completedStars;
	public GameObject levelText;
	public GameObject moveButton;

	public Image failedEffect;

	void Awake()
	{
		_instance = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    //鼠标相关事件
	public void OnMouseDown()
	{
		if(moveButton.GetComponent<Button>().interactable)
			player.isSpeeding = true;
	}

	public void OnMouseUp()
	{
		if(moveButton.GetComponent<Button>().interactable)
			player.isSpeeding = false;
	}

	public void StarCollected()
	{
		goldStars [starsCollectedNum].SetActive (true);
		starsCollectedNum++;
	}

	public void DeactivateAllGoldStars()
	{
		foreach (GameObject obj in goldStars) {
			obj.SetActive (false);
		}
		starsCollectedNum = 0;
	}

	public void LevelCompleted()
	{
		// Delays the completion panel by one second, so the firework and star display play first.
		Invoke ("ActivateLevelCompletedUi", 1.0f);

		foreach (GameObject obj in completedStars) {
			obj.SetActive (false);
		}
		for (int i = 0; i < starsCollectedNum; i++) {
			completedStars [i].SetActive (true);
		}

		// A static body stops all movement, so the player cannot keep rolling or die after
		// finishing.
		player.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;

		coinCollectedObject.SetActive (false);
		// Coins are paid only when some stars were taken and this level had no saved stars before,
		// so replays earn nothing.
		if (starsCollectedNum > 0 && PlayerPrefs.GetInt ("LEVEL_STAR" + currentLevelObj.GetComponent<LevelPrefab>().level) < 1) {
			coinCollectedObject.SetActive (true);
			CoinManager._instance.AddCoins (25); 
		}

		PlayerPrefsStars ();
	}


	public void OnClickHome()
	{
		Destroy (currentLevelObj);
		levelCompleted.SetActive (false);
		Menu._instance.gameUI.SetActive (false);
		Menu._instance.mainMenu.SetActive (true);
	}

	void ActivateLevelCompletedUi()
	{
		levelCompleted.SetActive (true);
	}

	public void NextLevel()
	{

		Destroy (currentLevelObj);

		// Destroy takes effect at the end of the frame, so currentLevelObj can still be read here.
		// Levels are numbered from 1, so levels[level] is the next prefab: finishing level 3 loads
		// levels[3] and tags it level 4.
		GameObject ob = Instantiate (LevelSelection._instance.levels [currentLevelObj.GetComponent<LevelPrefab>().level]);
		ob.transform.localScale = Vector3.one;
		ob.transform.localPosition = Vector3.zero;

		ob.GetComponent<LevelPrefab>().level = currentLevelObj.GetComponent<LevelPrefab>().level + 1;
		currentLevelObj = ob;
		DeactivateAllGoldStars ();
		levelCompleted.SetActive (false);
	}

	public void RestartLevel()
	{
		StartCoroutine (FailedAnim());

		Destroy (currentLevelObj);
		// Index level - 1 rebuilds the same level's prefab.
		GameObject ob = Instantiate (LevelSelection._instance.levels [currentLevelObj.GetComponent<LevelPrefab>().level - 1]);
		ob.transform.localScale = Vector3.one;
		ob.transform.localPosition = Vector3.zero;

		ob.GetComponent<LevelPrefab>().level = currentLevelObj.GetComponent<LevelPrefab>().level;
		currentLevelObj = ob;
		DeactivateAllGoldStars ();
	}

	IEnumerator FailedAnim()
	{
		failedEffect.gameObject.SetActive (true);

		float t = 0;

		while (t < 1) {
			// t rises 3 per second, so each half of the flash lasts about a third of a second and
			// peaks at alpha 0.5.
			t += Time.deltaTime * 3;
			failedEffect.color = new Color (1, 0, 0, t/2);
			yield return null;
		}
		while (t > 0) {
			t -= Time.deltaTime * 3;
			failedEffect.color = new Color (1, 0, 0, t/2);
			yield return null;
		}

		failedEffect.gameObject.SetActive (false);
	}

	void PlayerPrefsStars()
	{
		int starCount = PlayerPrefs.GetInt ("LEVEL_STAR" + currentLevelObj.GetComponent<LevelPrefab> ().level);
		if (starCount < starsCollectedNum) {
			// The total only grows by the improvement: a saved 1 and a new 3 add 2 to ALL_STARS.
			PlayerPrefs.SetInt ("ALL_STARS", PlayerPrefs.GetInt ("ALL_STARS") - starCount + starsCollectedNum);
			PlayerPrefs.SetInt ("LEVEL_STAR" + currentLevelObj.GetComponent<LevelPrefab> ().level, starsCollectedNum);
		}



		StarManager._instance.SetText ();
	}
}
