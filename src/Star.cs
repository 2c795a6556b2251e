using UnityEngine;

public class Star : MonoBehaviour {

	public GameObject particle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Relies on GameUi goldStars having room for this level's star count.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Player") {
			if (particle != null) {
				GameObject parObj = Instantiate (particle);
				parObj.transform.position = this.transform.position;
			}
			GameUi._instance.StarCollected ();

			// Destroyed at once so one star cannot count twice.
			Destroy (this.gameObject);
		}
	}
}
