/*
 * On hitting a Jump-tagged object, the body takes that pad's velocityModifier on each nonzero
 * axis. A zero component leaves that axis's current speed unchanged.
 */
using UnityEngine;

public class JumpMovement : MonoBehaviour {

	Rigidbody2D rb;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D collision )
	{
		if (collision.gameObject.tag == "Jump") {
			Vector2 velocity = collision.gameObject.GetComponent<JumpObject> ().velocityModifier;
			if (velocity.x != 0) {
				rb.velocity = new Vector2 (velocity.x, rb.velocity.y);
			}
			if (velocity.y != 0) {
				rb.velocity = new Vector2 (rb.velocity.x, velocity.y);
			}
		}
	}
}
