/*
 * Shows one message-centre row and handles its click. The concrete MessageData type picks the
 * title and body text in Init. On click, the same type decides whether the controller opens a
 * fight, opens level-up, or marks the message read and hides the row. Init must run before
 * OnMessageClick, and the row's checkbox state is exposed through IsChecked.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class MessageBar : MonoBehaviour
{
	public Transform objectToAnchor;

	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private UILabel _messageLabel;
	[SerializeField]
	private UIToggle _checkbox;
	[SerializeField]
	private UITweener _tween;

	private MessageData _message;
	private MessageCenterScreenController _controller;

	public bool IsChecked
	{
		get { return _checkbox.value; }
	}

	public void Init(MessageData message, MessageCenterScreenController controller)
	{
		_message = message;
		_controller = controller;
		// The checkbox is cleared on every Init, so a reused row does not keep its earlier tick.
		_checkbox.value = false;

		// A message that matches none of these types leaves both labels with whatever text they
		// held before.
		if (message is TextMessageData)
		{
			TextMessageData textMessage = (TextMessageData)message;
			_titleLabel.text = textMessage.Title;
			_messageLabel.text = textMessage.TextMessage;
		}
		else if (message is LevelUpMessageData)
		{
			_titleLabel.text = Localization.Get("MET_TEXT_LEVEL_UP");
			_messageLabel.text = Localization.Get("MET_TEXT_LEVEL");
		}
		else if (message is LeaguePromotionMessageData)
		{
			_titleLabel.text = Localization.Get("MET_TEXT_PROMOTION");
			_messageLabel.text = GetFightText(((LeaguePromotionMessageData)message).FightData);
		}
		else if (message is FightMessageData)
		{
			_titleLabel.text = Localization.Get("MET_TEXT_FIGHT");
			_messageLabel.text = GetFightText(((FightMessageData)message).FightData);
		}
	}

	private string GetFightText(FightData fight)
	{
		// Gives empty text when the fight or either fighter is missing; fighters named A and B
		// give "A vs B".
		if (fight == null || fight.FighterA == null || fight.FighterB == null)
			return string.Empty;
		return fight.FighterA.Name + " vs " + fight.FighterB.Name;
	}

	public MessageData GetMessage()
	{
		return _message;
	}

	public void ResetTween()
	{
		_tween.ResetToBeginning();
	}

	public void OnMessageClick()
	{
		if (_message is FightMessageData)
		{
			// Unlike GetFightText, this path needs FightData to be non-null.
			_controller.GoToFight(((FightMessageData)_message).FightData.FightId);
		}
		else if (_message is LeaguePromotionMessageData)
		{
			_controller.GoToFight(((LeaguePromotionMessageData)_message).FightData.FightId);
		}
		else if (_message is LevelUpMessageData)
		{
			_controller.GoToLevelUp();
		}
		else
		{
			// Only messages that are not fight, promotion or level-up are marked read here and
			// have their row hidden.
			_controller.ReadMessage(_message);
			NGUITools.SetActive(gameObject, false);
		}
	}
}
