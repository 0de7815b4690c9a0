/*
 * Shifts the object along local x by a fixed 0.01 units every frame, and raises a staff roll
 * callback from a private method.
 */
using UnityEngine;

public class UFO : MonoBehaviour {

	public System.Action OnStaffRollHandler = null;

	Vector3 position;

	void Start () {
	
	}
	
	void Update () {
		position = gameObject.transform.localPosition;
		position.x += 0.01f;
        gameObject.transform.localPosition = position;
	}

	private void TriggerCutCollider()
	{
		OnStaffRollHandler();
	}
}
