/*
 * Sets the main camera's orthographic size at start so a fixed design width always fits, then
 * shifts the camera along the axis that changes, by a fraction adaptPosition of the gap.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour {
	public bool maintainWidth = true;
	[Range(-1.0f,1.0f)]
	public float adaptPosition;

	private float defaultWidth;
	private float defaultHeight;
	private Vector3 CameraPos;
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		CameraPos = Camera.main.transform.position;
		defaultHeight = 8.15f;
		defaultWidth = 14.488888f;

		if (maintainWidth)
		{
			// At aspect 1.7778 this gives 14.488888 / 1.7778 ≈ 8.15, which equals defaultHeight,
			// so the vertical shift below is zero.
			Camera.main.orthographicSize = defaultWidth / Camera.main.aspect;
			Camera.main.transform.position = new Vector3(
				CameraPos.x,
				CameraPos.y + adaptPosition*(defaultHeight - Camera.main.orthographicSize),
				CameraPos.z);
		}
		else
		{
			Camera.main.transform.position = new Vector3(
				CameraPos.x + adaptPosition * (defaultWidth - Camera.main.orthographicSize * Camera.main.aspect),
				CameraPos.y,
				CameraPos.z);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
