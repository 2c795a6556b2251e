/*
 * Pulses the object forever. Each cycle waits loadtime, scales the object by 0.5, then by 2, which
 * restores its size. The oncomplete callbacks Xiao and Da chain each step to the next.
 */
using UnityEngine;
using System.Collections;

public class WithButtonAnimation : MonoBehaviour {
	[SerializeField]
	float loadtime = 0.5f;
	// Use this for initialization
	void Start () {
		Da();
	}

	void Da()
	{
		StartCoroutine(BianDa());
	}

	IEnumerator BianDa()
	{
		yield return new WaitForSeconds(loadtime);
		iTween.ScaleBy(gameObject, iTween.Hash("x", 0.5, "y", 0.5, "looptype", iTween.LoopType.none, "speed", 0.5f, "EaseType", "linear", "oncomplete", "Xiao", "onupdatetarget", gameObject));
	}

	void Xiao()
	{
		StartCoroutine(BianXiao());
	}

	IEnumerator BianXiao()
	{
		yield return null;
		iTween.ScaleBy(gameObject, iTween.Hash("x", 2f, "y",2f, "looptype", iTween.LoopType.none, "speed", 0.5f, "EaseType", "linear","oncomplete","Da","onupdatetarget",gameObject));
	}

}
