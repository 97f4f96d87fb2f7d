using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dralavel
{
	/// <summary>
	/// Shows the continue panel on a crash and the clear panel on a clear, and loads the scenes.
	/// </summary>
	public class GameManager : SingletonMonoBehaviour<GameManager>
	{
		[SerializeField] private ContinuePanel continuePanel = default;
		[SerializeField] private LevelClearPanel levelClearPanel = default;
		public bool IsContinued { get; private set; }

		public void GameOver()
		{
			// One continue a run.
			continuePanel.CanRevive = !IsContinued;
			continuePanel.Activate();
		}

		public void StageClear()
		{
			levelClearPanel.Activate();
		}

		public void Retry()
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		public virtual void Continue()
		{
			continuePanel.Deactivate();
			IsContinued = true;
		}
	}

	public class StageManager : SingletonMonoBehaviour<StageManager>
	{
	}

	public class LevelManager : SingletonMonoBehaviour<LevelManager>
	{
		public int CurrentLevel => PlayerPrefs.GetInt("Level");
		public int ShownCurrentLevel => CurrentLevel + 1;

		public void Increase()
		{
			PlayerPrefs.SetInt("Level", CurrentLevel + 1);
		}
	}

	public class MoneyManager : SingletonMonoBehaviour<MoneyManager>
	{
		/// <summary> The money earned this run. </summary>
		public int EarnedMoney { get; private set; }

		public void EarnOnView(int money)
		{
			EarnedMoney += money;
		}

		public void SaveEarnMoney()
		{
			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + EarnedMoney);
		}
	}

	public class ScoreManager : SingletonMonoBehaviour<ScoreManager>
	{
		/// <summary> A run scores the money it earned; the best score is kept. </summary>
		public void SaveCurrentScore()
		{
			int score = SingletonMonoBehaviour<MoneyManager>.Instance.EarnedMoney;
			if (score > PlayerPrefs.GetInt("BestScore"))
			{
				PlayerPrefs.SetInt("BestScore", score);
			}
		}
	}

	public enum SoundType { SE }

	public class SoundManager : SingletonMonoBehaviour<SoundManager>
	{
		public enum Space { TwoD }

		private AudioSource seSource;

		protected override void Awake()
		{
			base.Awake();
			seSource = gameObject.AddComponent<AudioSource>();
		}

		/// <summary> Plays the clip once at the volume. </summary>
		public void Play(SoundType type, AudioClip clip, Space space, float delay, float volume)
		{
			seSource.PlayOneShot(clip, volume);
		}
	}
}
