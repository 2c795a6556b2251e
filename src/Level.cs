/*
 * Drives one level button in the selection menu. It shows the button as locked or unlocked from
 * the global star total, and lights the saved stars for that level. Clicking an unlocked button
 * swaps the menu for the game UI and creates the level prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public int level;
	public Text levelText;

	public int starsToUnlock;

	public GameObject unlockedObject;
	public GameObject lockedObject;

	public GameObject[] stars;

	// Use this for initialization
	void Start () {
		// The level number follows the button's position among its siblings, so the first child is
		// level 1.
		level = transform.GetSiblingIndex () + 1;
		levelText.text = level.ToString ();

		SetLevelObject ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		// Refreshes the lock state each time the menu is shown again, so new stars take effect.
		SetLevelObject ();
	}

	public void OnClick()
	{
		Menu._instance.mainMenu.SetActive (false);
		Menu._instance.gameUI.SetActive (true);

		// levels is zero-based, so level 1 uses levels[0].
		GameObject ob = Instantiate (LevelSelection._instance.levels [level - 1]);
		ob.GetComponent<LevelPrefab> ().level = level;
		ob.transform.localScale = Vector3.one;
		ob.transform.localPosition = Vector3.zero;

		GameUi._instance.currentLevelObj = ob;
		GameUi._instance.DeactivateAllGoldStars ();
	}
		
	public void OnClickLocked()
	{
		MessageHandler._instance.ShowMessage ("收集 "+starsToUnlock+" 星级",1.5f,Color.red);
	}

	void SetLevelObject()
	{
		for (int i = 0; i < stars.Length; i++) {
			stars [i].SetActive (false);
		}

		if (starsToUnlock > StarManager._instance.starsCollected) {
			unlockedObject.SetActive (false);
			lockedObject.SetActive (true);
		} else {
			unlockedObject.SetActive (true);
			lockedObject.SetActive (false);
			int starCount = PlayerPrefs.GetInt ("LEVEL_STAR" + level.ToString ());
			for (int i = 0; i < starCount; i++) {
				stars [i].SetActive (true);
			}
		}
	}
}
