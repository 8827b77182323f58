using UnityEngine;

namespace AlbeTix.IxviRo.CrossPromotion
{
	/// <summary>
	/// Keeps the cross promotion's state. In bubble mode the ads are shown over the darkened
	/// background; leaving it fades the background out.
	/// </summary>
	public class CrossPromotionManager
	{
		private static CrossPromotionManager _instance;

		public bool isInBubbleMode;

		public static CrossPromotionManager GetInstance()
		{
			if (_instance == null)
			{
				_instance = new CrossPromotionManager();
			}
			return _instance;
		}

		public void ExitBubbleMode()
		{
			isInBubbleMode = false;
			BackgroundController background = Object.FindObjectOfType<BackgroundController>();
			if (background != null && background.isActive)
			{
				background.FadeOut(0.5f);
			}
		}
	}
}
