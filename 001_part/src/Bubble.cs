/*
 * Handles a shot bubble's collisions and hands the bubble it hit to GameManager.InsertBubble.
 * Contacts with the collider named "Manager" are counted, and on the fourth the bubble is
 * destroyed and a bad shot is recorded. The trigger callbacks record overlapping trigger bubbles
 * and end trigger mode after leaving "Manager". HitBall delays the insertion until the target has
 * settled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bubble : MonoBehaviour {

	public int hits;
	public List<Transform> trigObjs = new List<Transform>();
	// Use this for initialization
	void Start () {
		
	}
	
	void OnCollisionEnter (Collision collision) {

		Transform hitBub = null;
		AudioStore.Play ("hit");

		// A collision while the game isn't Playing destroys the bubble.
		if(GameManager.use.status != GameStatus.Playing){
			Destroy (gameObject);
			return;
		}

		if (collision.contacts.Length == 0)
			return;

		Vector3 stickPoint = collision.contacts [0].point;
		if (collision.contacts [0].otherCollider.name == "Manager") {
			hits++;
			if (hits > 3) {
				Destroy (gameObject);
				GameManager.use.PlusBadShot ();
			}
			GameManager.use.topCol.isTrigger = false;
			if (hits > 3)
				return;
		}

		float dist = float.MaxValue;
		Collider hitCol;
		// Picks the nearest bubble-tagged collider other than its own from either side of each
		// contact, measured from the contact point to this bubble's centre.
		foreach(ContactPoint cp in collision.contacts){
			hitCol = cp.thisCollider;
			if (hitCol.tag == "bubble" && hitCol != GetComponent<Collider> ()) {
				if (dist > (cp.point - transform.position).magnitude) {
					hitBub = hitCol.transform;
					dist =  (cp.point - transform.position).magnitude ;
				}
			}
			hitCol = cp.otherCollider;
			if (hitCol.tag == "bubble" && hitCol != GetComponent<Collider> ()) {
				if (dist > (cp.point - transform.position).magnitude) {
					hitBub = hitCol.transform;
					dist =  (cp.point - transform.position).magnitude ;
				}
			}
		}

		if (!hitBub)
			return;

		int hitRow;
		if (!int.TryParse (hitBub.name.Split ('_') [1], out hitRow))
			return;

		// A target that still has a Rigidbody isn't joined; if that target is this bubble itself,
		// it is launched upward at speed 50.
		if (hitBub.GetComponent<Rigidbody>() != null) { // hit hanged bubble
			if (hitBub == transform) { // hit in top
				GetComponent<Rigidbody> ().velocity = transform.up * 50;
				print ("is floating? ");
			}
			return;
		}

		if (GameManager.use.badShot >= 0)
			GameManager.use.topCol.isTrigger = false;

		GameManager.use.InsertBubble (hitBub, transform, stickPoint);
	}

	void OnTriggerEnter(Collider other){

		if (other.tag == "bubble" && other.isTrigger) {
			trigObjs.Add (other.transform);
		}
	}
	void OnTriggerExit(Collider other){
		if (other.name == "Manager") {
			GetComponent<Collider> ().isTrigger = false;
		}
	}

	/// <summary>
	/// After waiting, removes its own physics and this component before inserting; Destroy is
	/// deferred, so the InsertBubble call still runs.
	/// </summary>
	IEnumerator HitBall(Transform hitBub, Vector3 hitPoint){
		int row;
		while (hitBub
			&& (int.TryParse (hitBub.name.Split ('_') [1], out row) == false
			|| hitBub.GetComponent<Rigidbody> () != null)) {
			// 허공에 대롱대롱 매달려 있는 공이라면 숫자가 있을때까지 기다린다
			yield return null;
		}

		Destroy (GetComponent<Rigidbody> ());
		Destroy (this);
		GameManager.use.InsertBubble (hitBub, transform, hitPoint);
	}
	
}
