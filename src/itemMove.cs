/*
 * Once canMove is called, flies the object toward world point (40, 680, 0), speeding up every
 * frame, and destroys it once the summed steps exceed the starting distance.
 */
using UnityEngine;

public class itemMove : MonoBehaviour
{
	private Vector3 direction;
	private float remainingDistance;
	private bool moving;
    void Start()
    {
        this.direction = (new Vector3(40f, 680f, 0f) - base.transform.position).normalized;
        this.remainingDistance = Vector3.Distance(new Vector3(40f, 680f, 0f), base.transform.position);
    }
	private void canMove()
	{
		this.moving = true;
	}
	private void Update()
	{
		if (this.moving)
		{
			base.transform.Translate(this.direction);
			// The step starts at 1 unit per frame and grows 10% each frame (1, 1.1, 1.21, and so
			// on), so the speed depends on frame rate.
			this.direction *= 1.1f;
			this.remainingDistance -= this.direction.magnitude;
			if (this.remainingDistance < 0f)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
