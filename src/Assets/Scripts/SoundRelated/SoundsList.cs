/*
 * Names each game sound with an enum value and, in Awake, fills a dictionary from those values to
 * their clip name strings. Other components in this document store Sounds values in serialized
 * fields and pass them to soundManager.Play.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsList : MonoBehaviour 
{
	/// <summary>
	/// The dictionary is filled only in Awake, so lookups before this component's Awake find
	/// nothing. Add throws on a duplicate key, so each enum value may appear only once.
	/// </summary>
	public Dictionary<Sounds, string> sounds = new Dictionary<Sounds, string>();

	/// <summary>
	/// Unity serializes enum fields by their numeric value, so inserting or reordering members
	/// shifts what existing inspector fields such as SoundPlayer._Sound refer to; append new
	/// members at the end.
	/// </summary>
	public enum Sounds
	{
		/// <summary>
		/// NONE gets no dictionary entry.
		/// </summary>
		NONE,
		BUTTON_CLICK,
		BUTTON_INACTIVE_CLICK,
		BUTTON_BACK_CLICK,
		TAB_CLICK,
		OPEN_POPUP,
		CLOSE_POPUP,
		OPEN_MAINSTAT_PANEL,
		LOGIN_SUCCESS,
		LOGIN_FAILED,
		TRAIN_BUTTON_CLICK,
		CHANGE_TRAINER,
		FIGHT_DRAW,
		FIGHT_WIN_01,
		FIGHT_WIN_02,
		FIGHT_LOOSE_01,
		FIGHT_LOOSE_02,
		LEVEL_UP,
		BUY_COIN,
		BUY_PREMIUM_COIN,
		BUY_ITEM,
		USE_ITEM,
		NEW_MESSAGE,
		SCROLL_ELEMENT,
		FIGHT_HIT,
		OPEN_CLOSE_01,
		OPEN_CLOSE_02,
		INSERT_01,
		INSERT_02,
		INSERT_03,
		REMOVE_TRAINING_SLOT,
		EXCHANGE_TRAINING_SLOT,
		SLIDE_01,
		SLIDE_02,
		TRAINING_SUMMARY,
		SELECT_OPPONENT,
		COUNTDOWN,
		FIGHT_START,
		CENTER_ON_CHILD,
		UNLOCK_SLOT,
		FIGHT_CROWD_LOOPED,
		INTENSIFICATION_01,
		INTENSIFICATION_02,
		COMBO_UNLOCK,
		AMBIENT_LOOPED_01
	}

	void Awake () 
	{
		// Every member except NONE is added exactly once; a new member needs its own line here or
		// it has no clip name.
		sounds.Add(Sounds.BUTTON_CLICK, "1clickgen");
		sounds.Add(Sounds.BUTTON_INACTIVE_CLICK, "7clickgreyed");
		sounds.Add(Sounds.BUTTON_BACK_CLICK, "3clickback");
		sounds.Add(Sounds.TAB_CLICK, "2clicktabs");
		sounds.Add(Sounds.TRAIN_BUTTON_CLICK, "5clicktrain");
		sounds.Add(Sounds.OPEN_POPUP, "4clickopenpopup");
		sounds.Add(Sounds.CLOSE_POPUP, "6clickclosepopup");
		sounds.Add(Sounds.OPEN_MAINSTAT_PANEL, "22openPanel");
		sounds.Add(Sounds.LOGIN_SUCCESS, "20loginsuccess");
		sounds.Add(Sounds.LOGIN_FAILED, "21loginfailed");
		sounds.Add(Sounds.CHANGE_TRAINER, "17changeTrainer");
		sounds.Add(Sounds.FIGHT_DRAW, "16fightSummaryDraw");
		sounds.Add(Sounds.FIGHT_WIN_01, "14FightSummaryWin_V01");
		sounds.Add(Sounds.FIGHT_WIN_02, "14FightSummaryWin");
		sounds.Add(Sounds.FIGHT_LOOSE_01, "15fightsummaryLoseV01");
		sounds.Add(Sounds.FIGHT_LOOSE_02, "15fightsummaryLose");
		sounds.Add(Sounds.LEVEL_UP, "12levelUp");
		sounds.Add(Sounds.BUY_COIN, "10BuyCoin");
		sounds.Add(Sounds.BUY_PREMIUM_COIN, "10buyPremiumCoin");
		sounds.Add(Sounds.BUY_ITEM, "19buyItem");
		sounds.Add(Sounds.USE_ITEM, "18useItem");
		sounds.Add(Sounds.NEW_MESSAGE, "13newMessage");
		sounds.Add(Sounds.SCROLL_ELEMENT, "11ScrollElement");
		sounds.Add(Sounds.FIGHT_HIT, "bone_being_crushed");
		sounds.Add(Sounds.OPEN_CLOSE_01, "Open_Close_01");
		sounds.Add(Sounds.OPEN_CLOSE_02, "Open_Close_02");
		sounds.Add(Sounds.INSERT_01, "Insert_01");
		sounds.Add(Sounds.INSERT_02, "Insert_02");
		sounds.Add(Sounds.INSERT_03, "Insert_03");
		sounds.Add(Sounds.REMOVE_TRAINING_SLOT, "Throw_out");
		sounds.Add(Sounds.EXCHANGE_TRAINING_SLOT, "Swype_two");
		sounds.Add(Sounds.SLIDE_01, "Slide_01");
		sounds.Add(Sounds.SLIDE_02, "Slide_02");
		sounds.Add(Sounds.TRAINING_SUMMARY, "Fight!");
		sounds.Add(Sounds.SELECT_OPPONENT, "Select");
		sounds.Add(Sounds.COUNTDOWN, "Counter");
		sounds.Add(Sounds.FIGHT_START, "Win");
		sounds.Add(Sounds.CENTER_ON_CHILD, "Swype");
		sounds.Add(Sounds.UNLOCK_SLOT, "Unlock");
		sounds.Add(Sounds.FIGHT_CROWD_LOOPED, "Crowd_02_looped");
		sounds.Add(Sounds.INTENSIFICATION_01, "Intensification_01");
		sounds.Add(Sounds.INTENSIFICATION_02, "Intensification_02");
		sounds.Add(Sounds.COMBO_UNLOCK, "Combo_unlock");
		sounds.Add(Sounds.AMBIENT_LOOPED_01, "Room_1");
	}

	void Update () 
	{
	}
}
