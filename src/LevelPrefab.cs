using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start pushes this level's number and movement rule into the shared UI.
/// </summary>
public class LevelPrefab : MonoBehaviour {

	public int level;

	public bool canPlayerMove = true;


	// Use this for initialization
	void Start () {
		GameUi._instance.levelText.GetComponent<Text> ().text = level.ToString ();

		GameUi._instance.moveButton.GetComponent<Button> ().interactable = canPlayerMove;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
