using UnityEngine;

public class LevelSelection : MonoBehaviour {

	public static LevelSelection _instance;
	public UnityEngine.UI.Scrollbar scrollBar;

	public GameObject[] levels;
	float scrollValue = 0;

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls at half the button's value per second while the button is held; release should
		// reset it to 0.
		scrollBar.value += scrollValue * Time.deltaTime * 0.5f;
	}

	public void MoveScrollbarButton(int value)
	{
		scrollValue = value;
	}
}
