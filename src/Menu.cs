using UnityEngine;

public class Menu : MonoBehaviour {

	public static Menu _instance;
	public GameObject playButton;
	public GameObject levelSelectionMenu;
	public GameObject mainMenu;
	public GameObject gameUI;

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

	public void OnClickPlay()
	{
		playButton.SetActive (false);
		levelSelectionMenu.SetActive (true);
	}
}
