/*
 * Acts as a jump pad. When hit by the player or by a JumpMovement body, it plays a
 * squash-and-rebound animation and spawns an optional particle effect above itself. The bouncing
 * bodies set their own launch velocity by reading velocityModifier.
 */
using UnityEngine;
using System.Collections;

public class JumpObject : MonoBehaviour {

	public GameObject particleEffect;
	public Vector2 velocityModifier;
	public float downScale = 3;

	void OnCollisionEnter2D(Collision2D collision )
	{
		if (collision.gameObject.GetComponent<JumpMovement> () || collision.gameObject.tag == "Player") {
			StartCoroutine (JumpAnim());
			if (particleEffect != null) {
				GameObject particle = Instantiate (particleEffect);
				particle.transform.position = this.transform.position + Vector3.up * 1.5f;
			}
		}
	}

	IEnumerator JumpAnim()
	{
		float t = 0;
		float baseScaleY = this.transform.localScale.y;
		float basePosY = this.transform.localPosition.y;
		float downScaleY = this.transform.localScale.y*0.8f;
		// With a scale y of 1 and downScale 3, the pad shrinks to 0.8 and sinks (1 - 0.8) * 3 =
		// 0.6 units.
		float downPosY = this.transform.localPosition.y - (baseScaleY -downScaleY)*downScale;

		while (t<1) {
			// At 5 per second each half takes about 0.2 s. Mathf.Lerp clamps t, so overshooting
			// past 1 or below 0 still ends exactly at the target.
			t += Time.deltaTime*5;
			this.transform.localScale = new Vector3(this.transform.localScale.x,Mathf.Lerp (baseScaleY, downScaleY, t),this.transform.localScale.z);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x, Mathf.Lerp (basePosY, downPosY, t),this.transform.localPosition.z);
			yield return null;
		}

		while (t>0) {
			t -= Time.deltaTime*5;
			this.transform.localScale = new Vector3(this.transform.localScale.x,Mathf.Lerp (baseScaleY, downScaleY, t),this.transform.localScale.z);
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x, Mathf.Lerp (basePosY, downPosY, t),this.transform.localPosition.z);
			yield return null;
		}
	}
}
