/*
 * On Start, and only then, pushes each Rigidbody found within radius of this object's position
 * away from that point, using Unity's explosion force with an upward modifier of 3.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionForce : MonoBehaviour {
	public float radius; // try playing around with this
	public float power; // this is the strength of the force
	private int damage;
	public ExplosionForce()
	{
		radius = 5.0f;
		power = 10f;
		damage = 90;
	}
	public virtual void Start()
	 {
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		for (var index=0; index<colliders.Length; index++)
		{
			var nearbyObject = colliders[index];
			if (!nearbyObject)
			{
				continue;
			}
			// Colliders that have no Rigidbody on their own GameObject are skipped.
			if (nearbyObject.GetComponent<Rigidbody>())
			nearbyObject.GetComponent<Rigidbody>().AddExplosionForce (power, explosionPos, radius, 3.0f);
		}
	}
}
