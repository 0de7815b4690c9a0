using UnityEngine;

/// <summary>
/// シーン全体の管理。チュートリアルメニューとアイコン広告を持つ
/// </summary>
public class Main : NullableSingletonMonoBehaviour<Main>
{
	[SerializeField]
	private TutorialMenu tutorialMenuPrefab;

	private GamefeatManager gamefeatManager = new GamefeatManager();

	void Start()
	{
		gamefeatManager.Init();
	}

	void OnApplicationPause(bool pause_status)
	{
		gamefeatManager.OnApplicationPause(pause_status);
	}

	/// <summary>
	/// Pauses the game and stops the timer until the menu's OnResumeGame closes it.
	/// </summary>
	public void OpenTutorialMenu2()
	{
		BonSaiGame.Instance.GamePaused = true;
		BonSaiGame.Instance.Timer.StopTime(true);

		TutorialMenu menu = SingletonMonoBehaviour<IxvaRio.ViewManager>.Instance.Root.AddChild(tutorialMenuPrefab);
		menu.OnResumeGameHandler = delegate
		{
			menu.GetComponent<IxvaRio.ViewContainer>().Remove();
			BonSaiGame.Instance.GamePaused = false;
			BonSaiGame.Instance.Timer.StopTime(false);
		};
	}
}
