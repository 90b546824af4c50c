/*
 * Wraps the lose window found in the scene by name. Find is the only way to build it, and the
 * panel starts inactive. RefreshLocalization fills in the message, and SetListener routes the OK
 * click and its sound to the listener. OnUpdate must run each frame so the button's animation
 * advances.
 */
using UnityEngine.Events;
using UnityEngine;
using DataBaseLib;

namespace GameLogic
{
	public class LoseWindowPanelGui : WindowPanelGui
	{
		private LoseWindowPanelGui(ILocalizer localizer, GameObject gameObject)
			: base(gameObject)
		{
			Localizer = localizer;
			OkButton = new AnimButtonGui(GetChild("OkButton"));
			MessageText = new TextGui(GetChild("MessageText"));
			SetActive(false);
		}

		public void RefreshLocalization()
		{
			MessageText.SetText(Localizer.GetLocalizedText(LocalizedTextType.YouFailedThisLevel));
		}

		public static LoseWindowPanelGui Find(ILocalizer localizer)
		{
			GameObject gameObject = RenderHelper.Find("LoseWindowPanelGui");
			return new LoseWindowPanelGui(localizer, gameObject);
		}

		public void SetListener(IListener listener)
		{
			OkButton.SetClickAction(listener.OnLosePanelOkButtonClick, SoundType.VoiceButton1);
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);
			OkButton.OnUpdate(elapse);
		}

		public void Show()
		{
			SetVisible(true);
		}

		public void Hide()
		{
			SetVisible(false);
		}

		private readonly IListener Listener;

		private readonly ILocalizer Localizer;

		private readonly TextGui MessageText;

		private readonly AnimButtonGui OkButton;

		public interface IListener
		{
			void OnLosePanelOkButtonClick();
		}
	}
}
