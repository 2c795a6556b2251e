/*
 * When the object is clicked, it can switch its Rigidbody2D to dynamic so physics takes over, and
 * it can replace itself with an effect spawned at its position.
 */
using UnityEngine;

public class ClickEffect : MonoBehaviour {

	public bool switchToDynamicRigidbody = false;
	public bool destroy = false;
	public GameObject destroyEffect;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown () {
		if (switchToDynamicRigidbody && GetComponent<Rigidbody2D> () != null) {
			GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
		}

		if (destroy) {
			
			if(destroyEffect!=null){
				GameObject obj = Instantiate(destroyEffect);
				obj.transform.position = transform.position;
			}

			Destroy (this.gameObject);
		}
	}
}
