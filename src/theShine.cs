/*
 * Plays dc.A() on its Animator in 39 of 100 shineMe calls.
 */
using UnityEngine;

public class theShine: MonoBehaviour {
	
	private Animator animator;
	private void Start () {
		animator = base.gameObject.GetComponent<Animator>();
	}
	private void shineMe() {
		if (Random.Range (0, 100) > 60)
			animator.Play (dc.A());
	}
}
