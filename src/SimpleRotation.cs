/*
 * Eases the rotation toward identity, closing 3% of the remaining gap each frame, so timing
 * depends on frame rate.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
	private Quaternion target;

	void Start () {
		target = Quaternion.Euler (0, 0, 0);
	}

	void Update ()
	{
		if (transform.rotation != target)
		transform.rotation = Quaternion.Lerp (transform.rotation, target, 0.03f);
	}
}
