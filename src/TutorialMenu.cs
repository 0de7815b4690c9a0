/*
 * Forwards a resume request to the assigned handler, if any.
 */
using UnityEngine;

public class TutorialMenu : MonoBehaviour {
	public System.Action OnResumeGameHandler;

	public void OnResumeGame()
	{
		if(OnResumeGameHandler != null)
		{
			OnResumeGameHandler();
		}
	}
}
