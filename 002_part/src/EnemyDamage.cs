using UnityEngine;

[System.Serializable]
public class EnemyDamage : MonoBehaviour {
	public float hitPoints;
	public Transform deadReplacement;
	public AudioClip dieSound;
	public EnemyDamage()
	{
		// default hitpoints
		hitPoints = 100f;
	}
	public virtual void ApplyDamage2(float damage)
	{
		// Only a living enemy takes damage, so the score bonus and Detonate run once even if more
		// hits arrive.
		if (hitPoints > 0)
		{
			// subtract damage amount
			hitPoints -= damage;
			// kill the enemy
			if (hitPoints <= 0)
			{
				// update score
				ColPoints.points += 100;
				// call the Detonate function
				Detonate();
			}
		}
	}
	public virtual void Detonate()
	{
		// destroy current object
		Destroy(gameObject);
		// play die sound at the correct position on the object
		if (dieSound)
		{
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		}
		// instantiate dead object
		if (deadReplacement)
		{
			Instantiate(deadReplacement, transform.position, transform.rotation);
		}
	}
}
