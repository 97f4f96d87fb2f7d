using UnityEngine;
using UnityEngine.UI;

namespace Dralavel
{
	/// <summary> A panel, or a part of one, that is shown and hidden. </summary>
	public class Panel : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		public virtual void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}
	}

	public class ImageParts : Panel
	{
	}

	public class ButtonParts : Panel
	{
	}

	public class BaseTextParts : Panel
	{
	}

	public class UnlockNewColorButton : Panel
	{
	}

	public class MoreCoinButton : Panel
	{
		[SerializeField] private int price = 50;
		public int MyPrice => price;
	}

	public class GetCoinEffect : Panel
	{
		public void PlayEffect()
		{
			Activate();
		}
	}

	public class ReviveGauge : Panel
	{
		public void InitFillAmount()
		{
			GetComponent<Image>().fillAmount = 1;
		}

		public void UpdateFillAmount(float limit, float counter)
		{
			GetComponent<Image>().fillAmount = counter / limit;
		}
	}
}

namespace Dralavel.Skin
{
	public class SkinButton : MonoBehaviour
	{
		/// <summary> The saved unlock progress of the next skin, 0 to 1. </summary>
		public float UnlockRate => PlayerPrefs.GetFloat("SkinUnlockRate");
	}
}
