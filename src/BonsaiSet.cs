using UnityEngine;

public class BonsaiSet : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Removes the empty set once its last child has gone.
		if(transform.childCount <= 0){
			Destroy(gameObject);
		}
	}
}
