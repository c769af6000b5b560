/*
 * Spins this object by rotation degrees every frame, in local space.
 */
using UnityEngine;

public class ReticleRotation : MonoBehaviour
{
	public Vector3 rotation = new Vector3(0, 10, 0);

	void Update()
	{
		transform.Rotate(rotation, Space.Self);
	}
}
