/*
 * Controls the player's body. While isSpeeding is set by GameUi's press handlers, it adds
 * rightward speed each frame. It applies the current skin at start. It restarts the level on
 * Respawn or Death contacts and takes jump pad velocities.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

	public float velocity;
	public float maxSpeed;
	Rigidbody2D rb;
	public bool isSpeeding;
	public SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D> ();
		// Registers itself with GameUi so the HUD can toggle isSpeeding.
		FindObjectOfType<GameUi> ().player = this;

		spriteRenderer.sprite = SkinManager._instance.GetSkin().skinImage.sprite;
		spriteRenderer.transform.localPosition = SkinManager._instance.GetSkin ().offset;
	}
	
	// Update is called once per frame
	void Update () {
		if (isSpeeding) {
			AddSpeed ();
		}
	}

	void AddSpeed()
	{
		// Speed is added per frame rather than per second, and only while x velocity is at most
		// maxSpeed.
		if (rb.velocity.x > maxSpeed) {
			return;
		}
		rb.velocity = rb.velocity + Vector2.right *velocity ;
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Respawn") {
			GameUi._instance.RestartLevel ();
		}

		if (collision.tag == "Death") {
			GameUi._instance.RestartLevel ();
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.tag == "Death") {
			GameUi._instance.RestartLevel ();
		}

		if (collision.gameObject.tag == "Jump") {
			// A zero component keeps the current speed on that axis.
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
