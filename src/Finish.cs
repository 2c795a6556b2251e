/*
 * Marks a level goal. At start it attaches a star particle effect as a child. When a Player-tagged
 * collider enters, it reports completion to GameUi and launches a random firework above itself.
 */
using UnityEngine;

public class Finish : MonoBehaviour {

	public GameObject[] particles;
	// Use this for initialization
	void Start () {
		GameObject obj = Instantiate(Resources.Load<GameObject>("Particles/FinishStars"));
		obj.transform.SetParent (this.transform);
		obj.transform.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Player") {
			GameUi._instance.LevelCompleted();
			if (particles.Length > 0) {
				// The integer overload of Random.Range excludes its upper bound, so the index
				// always falls from 0 to Length - 1.
				GameObject firework = Instantiate (particles [UnityEngine.Random.Range (0, particles.Length)]);
				firework.transform.localScale = Vector3.one * 1.5f;
				firework.transform.position = this.transform.position + Vector3.up*1.5f;
			}
		}
	}
}
