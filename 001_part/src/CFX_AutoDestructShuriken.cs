/*
 * Polls this object's particle system every half second. Once neither it nor its children are
 * alive, the GameObject is deactivated if OnlyDeactivate is set, otherwise destroyed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	
	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();

		// The loop exits after the first deactivate or destroy. If the component is disabled,
		// Unity stops the coroutine, and re-enabling starts a new one.
		while (ps != null) {
			yield return new WaitForSeconds(0.5f);

			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
