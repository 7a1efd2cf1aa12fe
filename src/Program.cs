using System;
using System.Reflection;
using UnityEngine;

// The start: builds the scene that Unity would load (there is no scene file) and runs the player with its console.
public static class Program
{
	public static void Main(string[] args)
	{
		GameObject root = new GameObject("Root");
		GameObject gina = new GameObject("Gina(Singleton)");
		gina.tag = "Gina";
		Gina g = gina.AddComponent<Gina>();
		g.gameVersion = 1.0f;
		gina.AddComponent<ConnectionManager>().target = ConnectionManager.ConnectionTarget.Local;
		g.soundManager = gina.AddComponent<SoundManager>();
		gina.AddComponent<SoundsList>();
		g.atlasManager = gina.AddComponent<AtlasManager>();
		g.storeManager = gina.AddComponent<StoreManager>();
		g.tutorial = gina.AddComponent<Tutorial>();
		g.social = gina.AddComponent<SocialManager>();
		g.internetChecker = gina.AddComponent<InternetConnectionChecker>();

		MainScene ms = root.AddComponent<MainScene>();
		g.mainScene = ms;
		Screen(root, ms, "_startScreenObject", "StartScreen", typeof(StartScreenController), typeof(StartScreenView));
		Screen(root, ms, "_homeScreenObject", "HomeScreen", typeof(HomeScreenController), typeof(HomeScreenView), typeof(HomeScreenTutorial));
		Screen(root, ms, "_trainingScreenObject", "TrainingScreen", typeof(TrainingScreenController), typeof(TrainingScreenView));
		Screen(root, ms, "_trainingSummaryScreenObject", "TrainingSummaryScreen", typeof(TrainingSummaryScreenController), typeof(TrainingSummaryScreenView));
		Screen(root, ms, "_trainingInfoPopupObject", "TrainingInfoPopup", typeof(TrainingInfoPopupController), typeof(TrainingInfoPopupView));
		Screen(root, ms, "_matchOpponentScreenObject", "MatchOpponentScreen", typeof(MatchOpponentScreenController), typeof(MatchOpponentScreenView), typeof(MatchOpponentTutorial));
		Screen(root, ms, "_fightScreenObject", "FightScreen", typeof(FightScreenController), typeof(FightScreenView));
		Screen(root, ms, "_fightSummaryScreenObject", "FightSummaryScreen", typeof(FightSummaryScreenController), typeof(FightSummaryScreenView));
		Screen(root, ms, "_createFighterScreenObject", "CreateFighterScreen", typeof(CreateFighterScreenController), typeof(CreateFighterScreenView), typeof(CreateFighterScreenTutorial));
		Screen(root, ms, "_errorScreenObject", "ErrorScreen", typeof(ErrorScreenController), typeof(ErrorScreenView));
		Screen(root, ms, "_transitionPanelScreenObject", "TransitionPanelScreen", typeof(TransitionPanelScreenController), typeof(TransitionPanelScreenView));
		Screen(root, ms, "_leagueChangePopupObject", "LeagueChangePopup", typeof(LeagueChangePopupController), typeof(LeagueChangePopupView));
		Screen(root, ms, "_fighterStatisticScreenObject", "FighterStatisticScreen", typeof(FighterStatisticScreenController), typeof(FighterStatisticScreenView), typeof(FighterStatisticScreenTutorial));
		Screen(root, ms, "_levelUpPopupObject", "LevelUpPopup", typeof(LevelUpPopupController), typeof(LevelUpPopupView));
		Screen(root, ms, "_messageCenterPopupObject", "MessageCenterScreen", typeof(MessageCenterScreenController), typeof(MessageCenterScreenView));
		Screen(root, ms, "_topBarObject", "TopBar", typeof(TopBarController), typeof(TopBarView));
		Screen(root, ms, "_shopScreenObject", "ShopScreen", typeof(ShopScreenController), typeof(ShopScreenView));
		Screen(root, ms, "_inventoryScreenObject", "InventoryScreen", typeof(InventoryScreenController), typeof(InventoryScreenView));
		Screen(root, ms, "_moneyShopScreenObject", "MoneyShopScreen", typeof(MoneyShopScreenController), typeof(MoneyShopScreenView));
		Screen(root, ms, "_dailyBonusScreenObject", "DailyBonusScreen", typeof(DailyBonusScreenController), typeof(DailyBonusScreenView));
		Screen(root, ms, "_trainerMetaScreenObject", "TrainerMetaScreen", typeof(TrainerMetaScreenController), typeof(TrainerMetaScreenView));
		Screen(root, ms, "_boostersScreenObject", "BoostersScreen", typeof(BoostersScreenController), typeof(BoostersScreenView));
		Screen(root, ms, "_infoPopupScreenObject", "InfoPopupScreen", typeof(InfoPopupController), typeof(InfoPopupView));
		Screen(root, ms, "_settingsScreenObject", "SettingsScreen", typeof(SettingsScreenController), typeof(SettingsScreenView));
		Screen(root, ms, "_accountPopupObject", "AccountPopup", typeof(AccountPopupController), typeof(AccountPopupView));
		Screen(root, ms, "_waitingIndicator", "WaitingIndicator", typeof(WaitingIndicatorController));
		Set(ms, "_waitingIndicatorController", Child(root, "WaitingIndicator").GetComponent<WaitingIndicatorController>());
		Child(root, "AdminScreen").AddComponent<AdminScreenController>();
		Child(root, "MessagePopup").AddComponent<MessagePopupController>();
		Child(root, "DailyMessagePopup").AddComponent<DailyMessagePopupController>();

		BuildTransitionPanelScreen(Child(root, "TransitionPanelScreen"));
		BuildCreateFighterScreen(Child(root, "CreateFighterScreen"));
		BuildMatchOpponentScreen(Child(root, "MatchOpponentScreen"));
		BuildFightScreen(Child(root, "FightScreen"));
		BuildFightSummaryScreen(Child(root, "FightSummaryScreen"));
		Player.FillScene(root, gina);
		foreach (TutorialStep step in root.GetComponentsInChildren<TutorialStep>(true))
			if (step.GetComponentsInChildren<UIPanel>(true).Length == 0)
				Child(step.gameObject, "Panel").AddComponent<UIPanel>();
		Player.LoadScene(root, gina);
		Player.Run();
	}

	// The transition panel: its tweens are the default merchandise's (LorsaRen) tweens, as Gina.SetMerchandise switches to them.
	static void BuildTransitionPanelScreen(GameObject screen)
	{
		TransitionPanelScreenView view = screen.GetComponent<TransitionPanelScreenView>();
		view._M1tweenLeft = view._tweenLeft = Child(screen, "_tweenLeft").AddComponent<TweenPosition>();
		view._M1tweenRight = view._tweenRight = Child(screen, "_tweenRight").AddComponent<TweenPosition>();
	}

	// The create-fighter wizard: its four pages, the sex buttons, the template tabs with their avatar scrolls, the stat bars,
	// the weight class scroll, and the buttons wired to the handlers the scene's buttons call.
	static void BuildCreateFighterScreen(GameObject screen)
	{
		CreateFighterScreenController controller = screen.GetComponent<CreateFighterScreenController>();
		CreateFighterScreenView view = screen.GetComponent<CreateFighterScreenView>();
		Func<GameObject, string, MonoBehaviour[], string[], UIButton> button = (parent, name, targets, methods) =>
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UISprite>();
			UIButton b = go.AddComponent<UIButton>();
			for (int i = 0; i < targets.Length; i++)
				b.onClick.Add(new EventDelegate(targets[i], methods[i]));
			return b;
		};
		Func<GameObject, string, string, int, ScrollViewScaleCenteredChild> scroll = (parent, name, item, count) =>
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UIPanel>();
			go.AddComponent<UICenterOnChild>();
			ScrollViewScaleCenteredChild s = go.AddComponent<ScrollViewScaleCenteredChild>();
			for (int i = 0; i < count; i++)
			{
				GameObject it = Child(go, item + i);
				it.transform.localPosition = new Vector3(i * 200f, 0f, 0f);
				it.AddComponent<TweenScale>();
				GameObject content = Child(it, "Content");
				if (item == "Avatar")
					Set(it.AddComponent<AvatarSelection>(), "_texture", content.AddComponent<UITexture>());
				else
					content.AddComponent<UILabel>();
			}
			Set(s, "_ballController", Child(parent, name + "Balls").AddComponent<BallLabelController>());
			return s;
		};

		GameObject[] pages = new GameObject[4];
		for (int i = 0; i < pages.Length; i++)
			pages[i] = Child(screen, "Page" + (i + 1));
		Set(view, "_pages", pages);

		button(pages[0], "FemaleButton", new MonoBehaviour[] { view }, new[] { "OnSexChooseClick" });
		button(pages[0], "MaleButton", new MonoBehaviour[] { view }, new[] { "OnSexChooseClick" });
		Set(view, "_page1NextButton", button(screen, "_page1NextButton", new MonoBehaviour[] { controller }, new[] { "GoToPage2" }));

		var tabs = new System.Collections.Generic.List<Tab>();
		var scrolls = new System.Collections.Generic.List<ScrollViewScaleCenteredChild>();
		var avatarScrolls = new System.Collections.Generic.List<GameObject>();
		foreach (string name in new[] { "EktomorphTab", "EndomorphTab", "MezomorphTab" })
		{
			Tab tab = button(pages[1], name, new MonoBehaviour[] { view }, new[] { "OnTemplateTabClick" }).gameObject.AddComponent<Tab>();
			ScrollViewScaleCenteredChild s = scroll(tab.gameObject, "Avatars", "Avatar", 4);
			tab.panelToActivate = s.GetComponent<UIPanel>();
			Set(tab, "_spriteToActivate", Child(tab.gameObject, "_spriteToActivate").AddComponent<UISprite>());
			tabs.Add(tab);
			scrolls.Add(s);
			avatarScrolls.Add(s.gameObject);
		}
		Set(view, "_tabs", tabs);
		Set(view, "_scaleCenteredChild", scrolls);
		Set(view, "_avatarsScroll", avatarScrolls);
		GameObject stats = Child(pages[1], "Stats");
		string[] statNames = { "Strength", "Dexterity", "Constitution", "Speed", "Grappling", "Health", "Energy", "Time",
			"StandUpAttack", "StandUpDefence", "OnTheGroundAttack", "OnTheGroundDefence" };
		StatisticBar[] bars = new StatisticBar[statNames.Length];
		for (int i = 0; i < bars.Length; i++)
		{
			GameObject bar = Child(stats, statNames[i]);
			Child(bar, "statBarValue").AddComponent<UILabel>();
			bars[i] = bar.AddComponent<StatisticBar>();
		}
		Set(stats.AddComponent<StatListController>(), "_statBars", bars);
		Set(view, "_Page2Stats", stats.GetComponent<StatListController>());
		button(pages[1], "NextButton", new MonoBehaviour[] { controller }, new[] { "GoToPage3" });

		ScrollViewScaleCenteredChild weightScroll = scroll(pages[2], "WeightClasses", "WeightClass", 3);
		Set(view, "_weightClassScaleCenteredChild", weightScroll);
		com.gardedex.mma.shared.model.WeightClassSelectionController weights = Child(pages[2], "WeightClassSelection").AddComponent<com.gardedex.mma.shared.model.WeightClassSelectionController>();
		Set(weights, "_weightClassScroll", weightScroll);
		Set(view, "_weightClassSelectionController", weights);
		button(pages[2], "NextButton", new MonoBehaviour[] { view, controller }, new[] { "OnPage3NextClick", "GoToPage4" });

		Set(view, "_transparentBackground", button(screen, "_transparentBackground", new MonoBehaviour[] { view }, new[] { "OnCancelSexChooseClick" }).gameObject);
		Set(view, "_createFighterButton", button(screen, "_createFighterButton", new MonoBehaviour[] { controller }, new[] { "OnCreateFighterClick" }));
	}

	// The match opponent screen: the tutorial fight maker, the three tabs (ranked, illegal, duel; buttons wired to ActivateTab)
	// with their scroll panels and grids, the lock icons of the tab bar, the opponent bar prefab, and the buttons of the illegal
	// fight bar and the challenge bar wired to the handlers the scene's buttons call.
	static void BuildMatchOpponentScreen(GameObject screen)
	{
		MatchOpponentScreenController controller = screen.GetComponent<MatchOpponentScreenController>();
		MatchOpponentScreenView view = screen.GetComponent<MatchOpponentScreenView>();
		screen.AddComponent<FakeFightPreparationController>();
		Func<GameObject, string, MonoBehaviour, string, UIButton> button = (parent, name, target, method) =>
		{
			GameObject go = Child(parent, name);
			if (go.GetComponent<UISprite>() == null) go.AddComponent<UISprite>();
			UIButton b = go.AddComponent<UIButton>();
			b.onClick.Add(new EventDelegate(target, method));
			return b;
		};
		string[] tabNames = { "_rankFightTab", "_illegalRankTab", "_duelTab" };
		for (int i = 0; i < tabNames.Length; i++)
		{
			UIButton b = button(screen, tabNames[i], view, "ActivateTab");
			Tab tab = b.gameObject.AddComponent<Tab>();
			b.onClick[0].parameters[0] = new EventDelegate.Parameter(tab);
			Set(tab, "_spriteToActivate", Child(tab.gameObject, "_spriteToActivate").AddComponent<UISprite>());
			GameObject panel = Child(tab.gameObject, "Panel");
			tab.panelToActivate = panel.AddComponent<UIPanel>();
			panel.AddComponent<UIScrollView>().verticalScrollBar = Child(tab.gameObject, "ScrollBar").AddComponent<UIProgressBar>();
			Child(panel, "Grid").AddComponent<MyGrid>();
			tab._tabObjects.Add(panel);
			Set(view, tabNames[i], tab);
			view._tabs[i] = tab;
		}
		GameObject stats = Child(screen, "_mainStatPanel");
		stats.AddComponent<UIScrollView>();
		Set(view, "_mainStatPanel", stats.AddComponent<MainStatPanel>());
		GameObject tabBar = Child(screen, "_tabulatorsBarController");
		var locks = new System.Collections.Generic.List<UISprite>();
		foreach (string name in new[] { "RankLock", "IllegalLock", "DuelLock" })
			locks.Add(Child(tabBar, name).AddComponent<UISprite>());
		Set(tabBar.AddComponent<TabulatorsBarController>(), "TabLockedIcons", locks);

		GameObject bar = new GameObject("OpponentBar");
		bar.AddComponent<UISprite>();
		bar.AddComponent<TweenWidth>();
		bar.AddComponent<BoxCollider>();
		UIButton main = bar.AddComponent<UIButton>();
		OpponentSelectionBar opponent = bar.AddComponent<OpponentSelectionBar>();
		Set(opponent, "_mainButton", main);
		Set(opponent, "_cashSprite", Child(bar, "_cashSprite").AddComponent<UISprite>());
		Set(opponent, "_opponentHeadSprite", Child(bar, "_opponentHeadSprite").AddComponent<UISprite>());
		Set(opponent, "_infoButton", Child(bar, "_infoButton").AddComponent<UIButton>());
		Player.MakePrefab(bar);
		view._selectEnemyPrefab = bar;

		SetUpIllegalFightBar illegal = Child(screen, "_illegalFightBar").AddComponent<SetUpIllegalFightBar>();
		illegal._controller = controller;
		Set(controller, "_illegalFightBar", illegal);
		GameObject challenge = Child(screen, "_setChallengeBar");
		SetChallengeBar c = challenge.AddComponent<SetChallengeBar>();
		Set(view, "_setChallengeBar", c);
		Set(c, "_setChallengeButton", button(challenge, "_setChallengeButton", c, "OnSetButtonClick"));
		Set(c, "_cancelChallengeButton", button(challenge, "_cancelChallengeButton", controller, "OnCancelChallengeButtonClick"));
		Set(c, "_abortChallengeButton", button(challenge, "_abortChallengeButton", c, "OnAbortButtonClick"));
		UIButton accept = button(challenge, "_acceptChallengeButton", c, "OnAcceptButtonClick");
		accept.onClick.Add(new EventDelegate(controller, "OnConfirmClick"));
		Set(c, "_acceptChallengeButton", accept);
		Set(c, "_leftArrowButton", button(challenge, "_leftArrowButton", c, "OnLeftArrowButtonClick"));
		Set(c, "_rightArrowButton", button(challenge, "_rightArrowButton", c, "OnRightArrowButtonClick"));
		button(challenge, "CashTypeButton", c, "ChangeCashType");
		Set(view, "_fightButton", button(screen, "_fightButton", controller, "OnFightButtonClick"));
	}

	// The fight screen: the log text lists on their labels, the pre-fight card (on this screen's view, avatars with their
	// tweens), the fight animation panel's two text tweeners, the countdown speed, and the summary (skip) button.
	static void BuildFightScreen(GameObject screen)
	{
		FightScreenView view = screen.GetComponent<FightScreenView>();
		foreach (string name in new[] { "_textList", "_shortTextList" })
		{
			GameObject list = Child(screen, name);
			list.AddComponent<UILabel>();
			Set(view, name, list.AddComponent<UITextList>());
		}
		GameObject info = Child(screen, "_preFightScreenFighterInfo");
		PreFightScreenFighterInfo card = info.AddComponent<PreFightScreenFighterInfo>();
		Set(card, "_fightScreenView", view);
		foreach (string name in new[] { "_playerAvatarTexture", "_opponentAvatarTexture" })
		{
			GameObject avatar = Child(info, name);
			avatar.AddComponent<TweenPosition>();
			Set(card, name, avatar.AddComponent<UITexture>());
		}
		Set(view, "_preFightScreenFighterInfo", card);
		GameObject animation = Child(screen, "_fightAnimationPanel");
		GameObject alpha = Child(animation, "WinnerText");
		alpha.AddComponent<UILabel>();
		Set(animation.AddComponent<FightAnimationPanel>(), "_textTweeners", new System.Collections.Generic.List<UITweener> {
			Child(animation, "FightText").AddComponent<TweenScale>(), alpha.AddComponent<TweenAlpha>() });
		Set(view, "_fightAnimationPanel", animation.GetComponent<FightAnimationPanel>());
		GameObject skip = Child(screen, "_summaryButton");
		skip.AddComponent<UISprite>();
		UIButton summary = skip.AddComponent<UIButton>();
		summary.onClick.Add(new EventDelegate(view, "SetFinished"));
		Set(view, "_summaryButton", summary);
		Set(view, "_countdownSpeed", 1);
	}

	// The fight summary: the XP, rank point and money labels are the animated summary's animated labels; OK closes it.
	static void BuildFightSummaryScreen(GameObject screen)
	{
		FightSummaryScreenView view = screen.GetComponent<FightSummaryScreenView>();
		AnimatedFightSummary summary = Child(screen, "_animatedFightSummary").AddComponent<AnimatedFightSummary>();
		Set(view, "_animatedFightSummary", summary);
		string[] labels = { "_xpGainedLabel", "_rankingPointsLabel", "_moneyGainedLabel" };
		string[] animated = { "_xpGainedAnimatedLabel", "_rankingPointsAnimatedLabel", "_moneyGainedAnimatedLabel" };
		for (int i = 0; i < labels.Length; i++)
		{
			GameObject label = Child(screen, labels[i]);
			Set(view, labels[i], label.AddComponent<UILabel>());
			label.AddComponent<TweenScale>();
			Set(summary, animated[i], label.AddComponent<AnimatedLabel>());
		}
		GameObject ok = Child(screen, "_okButton");
		ok.AddComponent<UISprite>();
		UIButton button = ok.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(screen.GetComponent<FightSummaryScreenController>(), "OnCloseButtonClick"));
		Set(view, "_okButton", button);
	}

	static GameObject Child(GameObject parent, string name)
	{
		Transform t = parent.transform.FindChild(name);
		if (t != null)
			return t.gameObject;
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// One screen object of MainScene: a child of Root carrying the screen's components.
	static void Screen(GameObject root, MainScene ms, string field, string name, params Type[] components)
	{
		GameObject go = Child(root, name);
		foreach (Type t in components)
			go.AddComponent(t);
		Set(ms, field, go);
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
