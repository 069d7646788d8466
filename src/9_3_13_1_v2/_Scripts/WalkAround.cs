/*
 * Gives each object a random heading at start, moves it 0.02 units forward every physics step, and
 * destroys it once it is more than 30 units from the origin.
 */
using UnityEngine;

[System.Serializable]
public class WalkAround : MonoBehaviour {

	public virtual void Start() {
		transform.Rotate(0,Random.Range(0,360),0);
	}

	public virtual void FixedUpdate() {
		transform.position = transform.position + transform.forward * 0.02f;
		
		if(Vector3.Distance (Vector3.zero, transform.position) > 30)
			GameObject.Destroy(this.gameObject);
	}
}
