using UnityEngine;

/// <summary>
/// Component removes its own object in Start, so the axis labels below draw for at most the first
/// frame.
/// </summary>
public class LogManager : MonoBehaviour {

	public GUIStyle Label;

	// Use this for initialization
	void Start () {
		Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {
	}

	void OnGUI()
	{
		GUI.Label(new Rect(100, 100, 200, 80), Input.GetAxis("Horizontal") + "：Horizontal", Label);
		GUI.Label(new Rect(100, 200, 200, 80), Input.GetAxis("Vertical") + "：Vertical", Label);
	}


}
