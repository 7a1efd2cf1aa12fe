/*
 * Builds the game's scene in code and hands it to Player. Main creates the Gina singleton object
 * with its managers, then a Root object with one child per MainScene screen. The Build methods
 * then add and wire the NGUI widgets that each screen's components expect. All wiring goes through
 * Child, which finds or creates a named child, and Set, which writes fields by reflection. Names
 * passed as strings must therefore match existing fields and children exactly. A single
 * command-line argument makes Main build only the connector scene instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The start: builds the scene that Unity would load (there is no scene file) and runs the player with its console.
public static class Program
{
	public static void Main(string[] args)
	{
		// Exactly one argument selects the connector scene; no arguments, or two or more, build
		// the full game. The argument's value is never read.
		if (args.Length == 1)
		{
			BuildConnectorScript();
			return;
		}
		GameObject root = new GameObject("Root");
		// Each manager is a component on this one object and is also stored in a field of the Gina
		// component for direct access.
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

		// Each Screen call creates Root/NAME, adds the listed component types and stores the
		// object in the named MainScene field. The Build calls below look these children up by the
		// same names, so the names here and there must agree.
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
		// WaitingIndicator gets only a controller. The next line stores that controller in a
		// second MainScene field, which works because Child finds the object that Screen has just
		// created.
		Screen(root, ms, "_waitingIndicator", "WaitingIndicator", typeof(WaitingIndicatorController));
		Set(ms, "_waitingIndicatorController", Child(root, "WaitingIndicator").GetComponent<WaitingIndicatorController>());
		// These three admin objects are not MainScene screens. Child creates them under Root and
		// only their controllers are added here; their Build methods fill them in later.
		Child(root, "AdminScreen").AddComponent<AdminScreenController>();
		Child(root, "MessagePopup").AddComponent<MessagePopupController>();
		Child(root, "DailyMessagePopup").AddComponent<DailyMessagePopupController>();

		// The build order matters wherever one builder reads what another adds. BuildTutorialSteps
		// fetches buttons from the create-fighter pages. BuildLevelUpPopup, BuildGymUpgradePanel
		// and BuildGroupPanel fetch the view, panels and tab buttons that
		// BuildFighterStatisticScreen created. All of these must therefore run after the builders
		// they depend on.
		BuildSettingsScreen(Child(root, "SettingsScreen"));
		BuildLostConnectionPopup(Child(root, "TopBar"));
		BuildAdminScreen(Child(root, "AdminScreen"));
		BuildMessagePopup(Child(root, "MessagePopup"), Child(root, "AdminScreen"));
		BuildDailyMessagePopup(Child(root, "DailyMessagePopup"), Child(root, "AdminScreen"));
		BuildTransitionPanelScreen(Child(root, "TransitionPanelScreen"));
		BuildCreateFighterScreen(Child(root, "CreateFighterScreen"));
		BuildDailyBonusScreen(Child(root, "DailyBonusScreen"));
		BuildMessageCenterScreen(Child(root, "MessageCenterScreen"));
		BuildStartScreen(Child(root, "StartScreen"));
		BuildHomeScreen(Child(root, "HomeScreen"));
		BuildFighterStatisticScreen(Child(root, "FighterStatisticScreen"));
		BuildTrainingScreen(Child(root, "TrainingScreen"), Child(root, "TrainingSummaryScreen"), Child(root, "TrainingInfoPopup"));
		BuildLevelUpPopup(Child(root, "LevelUpPopup"), Child(root, "FighterStatisticScreen"));
		BuildMatchOpponentScreen(Child(root, "MatchOpponentScreen"));
		BuildFightScreen(Child(root, "FightScreen"));
		BuildFightSummaryScreen(Child(root, "FightSummaryScreen"));
		BuildShopScreen(Child(root, "ShopScreen"));
		BuildMoneyShopScreen(Child(root, "MoneyShopScreen"));
		BuildInventoryScreen(Child(root, "InventoryScreen"));
		BuildBoostersScreen(Child(root, "BoostersScreen"));
		BuildGymUpgradePanel(Child(root, "FighterStatisticScreen"));
		BuildTutorialSteps(Child(root, "CreateFighterScreen"), Child(root, "HomeScreen"));
		BuildGroupPanel(Child(root, "FighterStatisticScreen"));
		BuildTrainerMetaScreen(Child(root, "TrainerMetaScreen"));
		Player.FillScene(root, gina);
		// Patches every TutorialStep, active or inactive, that has no UIPanel among its children;
		// the steps from BuildTutorialSteps already have one and are skipped. The patch moves the
		// step's label under a new Panel child, derives the text key from the parent's and step's
		// names, and adds an OK button that finishes the step. Example: a step named Step1 under
		// HomeScreen gets the key MET_TEXT_TUT_HOMESCREENSTEP1.
		foreach (TutorialStep step in root.GetComponentsInChildren<TutorialStep>(true))
			if (step.GetComponentsInChildren<UIPanel>(true).Length == 0)
			{
				GameObject panel = Child(step.gameObject, "Panel");
				panel.AddComponent<UIPanel>();
				// The steps patched here must already have tutorialLabel assigned, because its
				// transform is reparented.
				step.tutorialLabel.transform.parent = panel.transform;
				Set(step, "lockitLabelKey", "MET_TEXT_TUT_" + (step.transform.parent.name + step.name).ToUpper());
				step.buttonsToFinish.Add(Child(panel, "OkButton").AddComponent<UIButton>());
			}
		Player.LoadScene(root, gina);
		// ActualTutorial must be non-null at this point. The field is cleared on the next line so
		// that MainScene holds no reference to an object that Destroy removes at the end of the
		// frame.
		UnityEngine.Object.Destroy(ms.ActualTutorial.gameObject); // set by a playing step, none in the scene
		ms.ActualTutorial = null;
		Player.Run();
	}

	// The settings screen: volume sliders wired to the controller with their value, the short-log switch pointing at it.
	static void BuildSettingsScreen(GameObject screen)
	{
		SettingsScreenController controller = screen.GetComponent<SettingsScreenController>();
		// Each slider name is also the name of a controller field. Each slider is stored in its
		// same-named field, and its change event calls SetSFXVolume or SetMusicVolume.
		foreach (string slider in new[] { "_SfxVolume", "_MusicVolume" })
		{
			UISlider s = Child(screen, slider).AddComponent<UISlider>();
			EventDelegate onChange = new EventDelegate(controller, slider == "_SfxVolume" ? "SetSFXVolume" : "SetMusicVolume");
			// Binding the parameter to the slider's value member passes the slider's current value
			// to the handler on every change.
			onChange.parameters[0] = new EventDelegate.Parameter(s, "value");
			s.onChange.Add(onChange);
			Set(controller, slider, s);
		}
		SwitchButtonScript sw = Child(screen, "switchScript").AddComponent<SwitchButtonScript>();
		sw.controller = controller;
		screen.GetComponent<SettingsScreenView>().switchScript = sw;
	}

	// The top bar's lost-connection popup: hidden until the connection is lost, with its message.
	static void BuildLostConnectionPopup(GameObject topBar)
	{
		GameObject popup = Child(topBar, "_lostConnectionPopup");
		// The label receives the key string itself; this builder does no Localization lookup.
		Child(popup, "Label").AddComponent<UILabel>().text = "Met_Text_Connection_Lost";
		popup.SetActive(false);
		Set(topBar.GetComponent<TopBarView>(), "_lostConnectionPopup", popup);
	}

	// The load test scene (one argument): only the ConnectorScript object, which connects, logs in and sends its requests.
	static void BuildConnectorScript()
	{
		GameObject go = new GameObject("ConnectorScript");
		go.AddComponent<ConnectorScript>();
		// This overload loads only the one object. No Gina object or screens are created on this
		// path.
		Player.LoadScene(go);
		Player.Run();
	}

	// The admin screen: the bot level is typed into an input whose label the controller reads.
	static void BuildAdminScreen(GameObject screen)
	{
		screen.GetComponent<AdminScreenController>().lvlLabel = InputLabel(screen, "lvlLabel");
	}

	// The admin message popup: player id, title and message typed into inputs whose labels the controller reads.
	static void BuildMessagePopup(GameObject popup, GameObject adminTool)
	{
		MessagePopupController c = popup.GetComponent<MessagePopupController>();
		c.playerIDLabel = InputLabel(popup, "playerIDLabel");
		c.titleLabel = InputLabel(popup, "titleLabel");
		c.messageLabel = InputLabel(popup, "messageLabel");
		// Each input is found again through its label's parent, which is the NAMEInput object that
		// InputLabel created. Moving a label to another parent would break these lookups.
		c.playerIDLabelInput = c.playerIDLabel.transform.parent.GetComponent<UIInput>();
		c.titleLabelInput = c.titleLabel.transform.parent.GetComponent<UIInput>();
		c.messageLabelInput = c.messageLabel.transform.parent.GetComponent<UIInput>();
		c.AdminTool = adminTool;
	}

	// The admin daily message popup: LCD, title and message typed into inputs whose labels the controller reads.
	static void BuildDailyMessagePopup(GameObject popup, GameObject adminPanel)
	{
		DailyMessagePopupController c = popup.GetComponent<DailyMessagePopupController>();
		c.lcdLabel = InputLabel(popup, "lcdLabel");
		c.titleLabel = InputLabel(popup, "titleLabel");
		c.messageLabel = InputLabel(popup, "messageLabel");
		c.adminPanel = adminPanel;
	}

	// An NGUI input NAMEInput whose child label NAME shows what is typed.
	static UILabel InputLabel(GameObject parent, string name)
	{
		UIInput input = Child(parent, name + "Input").AddComponent<UIInput>();
		input.label = Child(input.gameObject, name).AddComponent<UILabel>();
		return input.label;
	}

	// The transition panel: its tweens are the default merchandise's (LorsaRen) tweens, as Gina.SetMerchandise switches to them.
	static void BuildTransitionPanelScreen(GameObject screen)
	{
		TransitionPanelScreenView view = screen.GetComponent<TransitionPanelScreenView>();
		// Each TweenPosition is stored in both the plain field and the M1 field, so both sets
		// refer to the same two tweens.
		view._M1tweenLeft = view._tweenLeft = Child(screen, "_tweenLeft").AddComponent<TweenPosition>();
		view._M1tweenRight = view._tweenRight = Child(screen, "_tweenRight").AddComponent<TweenPosition>();
	}

	// The start screen logs in with the saved account by itself (the scene's auto-login; Play needs Gina.login that it sets).
	static void BuildStartScreen(GameObject screen)
	{
		Set(screen.GetComponent<StartScreenView>(), "_autoLogin", true);
	}

	// The create-fighter wizard: its four pages, the sex buttons, the template tabs with their avatar scrolls, the stat bars,
	// the weight class scroll, the name input, and each page's buttons wired to the handlers the scene's buttons call.
	static void BuildCreateFighterScreen(GameObject screen)
	{
		CreateFighterScreenController controller = screen.GetComponent<CreateFighterScreenController>();
		CreateFighterScreenView view = screen.GetComponent<CreateFighterScreenView>();
		// A local helper that finds or creates the child, adds a sprite and a button, and adds one
		// click handler per target/method pair. Targets and methods are matched by index, so extra
		// methods are ignored and too few methods throw IndexOutOfRangeException.
		Func<GameObject, string, MonoBehaviour[], string[], UIButton> button = (parent, name, targets, methods) =>
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UISprite>();
			UIButton b = go.AddComponent<UIButton>();
			for (int i = 0; i < targets.Length; i++)
				b.onClick.Add(new EventDelegate(targets[i], methods[i]));
			return b;
		};
		// The page names are one-based, Page1 to Page4, while the array is zero-based.
		// BuildTutorialSteps later reaches the Page1, Page2 and Page3 buttons by these names.
		GameObject[] pages = new GameObject[4];
		for (int i = 0; i < pages.Length; i++)
			pages[i] = Child(screen, "Page" + (i + 1));
		Set(view, "_pages", pages);

		// Both sex buttons call the same view handler without a parameter. They are also the
		// buttons that finish the choose-sex tutorial step.
		button(pages[0], "FemaleButton", new MonoBehaviour[] { view }, new[] { "OnSexChooseClick" });
		button(pages[0], "MaleButton", new MonoBehaviour[] { view }, new[] { "OnSexChooseClick" });
		Set(view, "_page1NextButton", button(pages[0], "_page1NextButton", new MonoBehaviour[] { controller }, new[] { "GoToPage2" }));

		var tabs = new List<Tab>();
		var scrolls = new List<ScrollViewScaleCenteredChild>();
		var avatarScrolls = new List<GameObject>();
		// Each body-type tab is a button with a Tab component and owns a four-item avatar scroll.
		// The three lists are filled in the same order, so index i in _tabs, _scaleCenteredChild
		// and _avatarsScroll refers to the same tab.
		foreach (string name in new[] { "EktomorphTab", "EndomorphTab", "MezomorphTab" })
		{
			Tab tab = button(pages[1], name, new MonoBehaviour[] { view }, new[] { "OnTemplateTabClick" }).gameObject.AddComponent<Tab>();
			// The scroll is the tab's Avatars child, holding Avatar0 to Avatar3. Each item has an
			// AvatarSelection whose texture sits on a Content child, and the scroll's balls go on
			// an AvatarsBalls child of the tab.
			ScrollViewScaleCenteredChild s = CenteredScroll(tab.gameObject, "Avatars", "Avatar", 4,
				it => Set(it.AddComponent<AvatarSelection>(), "_texture", Child(it, "Content").AddComponent<UITexture>()));
			// The tab activates the scroll's own UIPanel, the one that CenteredScroll added.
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
		// There are twelve bars, and the StatListController pairs them with stats only by array
		// order; the names are used only as child object names.
		string[] statNames = { "Strength", "Dexterity", "Constitution", "Speed", "Grappling", "Health", "Energy", "Time",
			"StandUpAttack", "StandUpDefence", "OnTheGroundAttack", "OnTheGroundDefence" };
		StatisticBar[] bars = new StatisticBar[statNames.Length];
		for (int i = 0; i < bars.Length; i++)
		{
			GameObject bar = Child(stats, statNames[i]);
			Child(bar, "statBarValue").AddComponent<UILabel>();
			bars[i] = bar.AddComponent<StatisticBar>();
		}
		// This adds the StatListController, and the next line reads it back with GetComponent, so
		// both fields refer to the same component.
		Set(stats.AddComponent<StatListController>(), "_statBars", bars);
		Set(view, "_Page2Stats", stats.GetComponent<StatListController>());
		button(pages[1], "NextButton", new MonoBehaviour[] { controller }, new[] { "GoToPage3" });

		// Three items, WeightClass0 to WeightClass2, each with a Content label.
		// WeightClassSelectionController.Init later renames them to class ids and hides any beyond
		// the class count.
		ScrollViewScaleCenteredChild weightScroll = CenteredScroll(pages[2], "WeightClasses", "WeightClass", 3, it => Child(it, "Content").AddComponent<UILabel>());
		Set(view, "_weightClassScaleCenteredChild", weightScroll);
		// The view and the selection controller share one scroll, so the controller reads the
		// centred child of the same scroll the view shows.
		com.gardedex.mma.shared.model.WeightClassSelectionController weights = Child(pages[2], "WeightClassSelection").AddComponent<com.gardedex.mma.shared.model.WeightClassSelectionController>();
		Set(weights, "_weightClassScroll", weightScroll);
		Set(view, "_weightClassSelectionController", weights);
		// This button runs two handlers in the order added: the view's OnPage3NextClick first,
		// then the controller's GoToPage4.
		button(pages[2], "NextButton", new MonoBehaviour[] { view, controller }, new[] { "OnPage3NextClick", "GoToPage4" });

		// The transparent background is a button placed on the screen itself rather than on a
		// page, and it cancels the sex choice.
		Set(view, "_transparentBackground", button(screen, "_transparentBackground", new MonoBehaviour[] { view }, new[] { "OnCancelSexChooseClick" }).gameObject);
		Set(view, "_fighterName", Child(pages[3], "_fighterName").AddComponent<UIInput>());
		Set(view, "_createFighterButton", button(pages[3], "_createFighterButton", new MonoBehaviour[] { controller }, new[] { "OnCreateFighterClick" }));
	}

	// The daily bonus screen: one item per day of GameData.DailyRewards (7), the claim/wait and pay/reset button sets.
	static void BuildDailyBonusScreen(GameObject screen)
	{
		DailyBonusScreenController controller = screen.GetComponent<DailyBonusScreenController>();
		var items = new List<DailyBonusItem>();
		// The seven days are a literal count here, Day1 to Day7, and are not read from the reward
		// data.
		for (int i = 1; i <= 7; i++)
		{
			GameObject item = Child(screen, "Day" + i);
			DailyBonusItem bonus = item.AddComponent<DailyBonusItem>();
			// These two fields receive the sprites' GameObjects rather than the UISprite
			// components.
			Set(bonus, "_rewardSprite", Child(item, "_rewardSprite").AddComponent<UISprite>().gameObject);
			Set(bonus, "_cashSprite", Child(item, "_cashSprite").AddComponent<UISprite>().gameObject);
			items.Add(bonus);
		}
		DailyBonusScreenView view = screen.GetComponent<DailyBonusScreenView>();
		Set(view, "_items", items);
		GameObject receive = Child(screen, "_receiveSetButtons"), reset = Child(screen, "_resetSetButtons");
		Set(view, "_receiveSetButtons", receive);
		Set(view, "_resetSetButtons", reset);
		UIButton wait = Child(receive, "_waitButton").AddComponent<UIButton>();
		wait.onClick.Add(new EventDelegate(controller, "OnWaitButtonClick"));
		Set(view, "_waitButton", wait);
		// OnReciveButtonClick is spelled exactly like the controller's method; EventDelegate finds
		// handlers only by their exact names.
		Child(receive, "ReceiveButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(controller, "OnReciveButtonClick"));
		Child(reset, "PayButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(controller, "OnPayButtonClick"));
		Child(reset, "ResetButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(controller, "OnResetButtonClick"));
	}

	// The message centre: a grid of message bars (tap the bar to open, its trash button), wired to the
	// top bar and its message count.
	static void BuildMessageCenterScreen(GameObject screen)
	{
		MessageCenterScreenView view = screen.GetComponent<MessageCenterScreenView>();
		// The top bar is reached through Root, which works because Main's Screen calls have
		// already created TopBar with its controller and view.
		GameObject topBar = screen.transform.parent.FindChild("TopBar").gameObject;
		Set(screen.GetComponent<MessageCenterScreenController>(), "_topBar", topBar.GetComponent<TopBarController>());
		// The message count sprite and its label are created on the top bar, not on this screen,
		// and are handed to TopBarView.
		GameObject countSprite = Child(topBar, "_messageCountSprite");
		Set(topBar.GetComponent<TopBarView>(), "_messageCountSprite", countSprite.AddComponent<UISprite>());
		Set(topBar.GetComponent<TopBarView>(), "_messageCountLabel", Child(countSprite, "_messageCountLabel").AddComponent<UILabel>());
		GameObject grid = Child(screen, "myGrid");
		view.myGrid = grid.AddComponent<MyGrid>();
		UIScrollView scroll = grid.AddComponent<UIScrollView>();
		// One progress bar serves as both the horizontal and the vertical scroll bar.
		scroll.horizontalScrollBar = scroll.verticalScrollBar = Child(screen, "ScrollBar").AddComponent<UIProgressBar>();
		Set(view, "_scrollView", scroll);
		// Ten message bars, Message0 to Message9, are created up front under the grid.
		for (int i = 0; i < 10; i++)
		{
			GameObject bar = Child(grid, "Message" + i);
			bar.AddComponent<UISprite>();
			MessageBar mb = bar.AddComponent<MessageBar>();
			// The anchor is the SteelBarBottom_Sprite object inside MessageExtend_Sprite; Child
			// creates both if they are absent.
			mb.objectToAnchor = Child(Child(bar, "MessageExtend_Sprite"), "SteelBarBottom_Sprite").transform;
			Set(mb, "_tween", bar.AddComponent<TweenPosition>());
			// Tapping a bar calls that bar's own MessageBar, while every bar's trash button calls
			// the one shared view handler.
			bar.AddComponent<UIButton>().onClick.Add(new EventDelegate(mb, "OnMessageClick"));
			Child(bar, "TrashButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(view, "OnTrashButtonClick"));
		}
		MessageCenterScreenController controller = screen.GetComponent<MessageCenterScreenController>();
		UIButton clearAll = Child(screen, "_clearAll").AddComponent<UIButton>();
		clearAll.onClick.Add(new EventDelegate(controller, "OnClearAllClick"));
		Set(view, "_clearAll", clearAll);
		Child(screen, "BackButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(controller, "OnBackClick"));
	}

	// The home screen: the legal/illegal ranked lists with their rank bars and switch tweens, and the buttons to fight,
	// train and see the statistics.
	static void BuildHomeScreen(GameObject screen)
	{
		HomeScreenController controller = screen.GetComponent<HomeScreenController>();
		// Button names are derived from the handler names by dropping "On" and "Click":
		// Substring(2, length - 7) turns OnRankFightButtonClick (22 characters) into
		// RankFightButton.
		foreach (string method in new[] { "OnRankFightButtonClick", "OnTrainAttributeButtonClick", "OnStatisticButtonClick" })
			Child(screen, method.Substring(2, method.Length - 7)).AddComponent<UIButton>().onClick.Add(new EventDelegate(controller, method));
		GameObject ranked = Child(screen, "_rankedList");
		RankedFighterListDouble lists = ranked.AddComponent<RankedFighterListDouble>();
		Set(screen.GetComponent<HomeScreenView>(), "_rankedList", lists);
		foreach (string name in new[] { "_rankList", "_topRankList", "_illegalList", "_topIllegalList" })
		{
			GameObject list = Child(ranked, name);
			list.AddComponent<TweenAlpha>();
			var bars = new List<RankBar>();
			// The top lists get three bars and the other lists five, named one-based from
			// RankBar1.
			for (int i = 0; i < (name.StartsWith("_top") ? 3 : 5); i++)
			{
				GameObject bar = Child(list, "RankBar" + (i + 1));
				bar.AddComponent<UISprite>();
				bars.Add(bar.AddComponent<RankBar>());
				Set(bars[i], "_highlight", Child(bar, "_highlight").AddComponent<UISprite>());
			}
			// Top lists get a TopRankedFighterList with its _topRankBars field; the other lists,
			// including the illegal one, get a RankedFighterList with LegalRankBars. The cast lets
			// the conditional choose between the two component types.
			MonoBehaviour rankList = name.StartsWith("_top") ? list.AddComponent<TopRankedFighterList>() : (MonoBehaviour)list.AddComponent<RankedFighterList>();
			Set(rankList, name.StartsWith("_top") ? "_topRankBars" : "LegalRankBars", bars);
			// Each list component goes into the RankedFighterListDouble field named after its
			// child, so all four names must exist as fields there.
			Set(lists, name, rankList);
		}
		foreach (string name in new[] { "_rankListLabel", "_illegalListLabel" })
		{
			// The child is looked up twice; Child finds the same object the second time, so the
			// TweenAlpha goes onto the labelled object.
			Set(lists, name, Child(ranked, name).AddComponent<UILabel>());
			Child(ranked, name).AddComponent<TweenAlpha>();
		}
		foreach (string name in new[] { "_legalButton", "_illegalButton" })
		{
			GameObject button = Child(ranked, name);
			Set(lists, name, button.AddComponent<UISprite>());
			button.AddComponent<TweenScale>();
			Child(button, "Label").AddComponent<TweenAlpha>();
			// Each switch button calls ShowLegalList or ShowIllegalList on the double list
			// component itself.
			button.AddComponent<UIButton>().onClick.Add(new EventDelegate(lists, name == "_legalButton" ? "ShowLegalList" : "ShowIllegalList"));
		}
	}

	// The fighter statistics screen: the stats, group and gym tabs with the tab bar, the nine attribute bars, and the group
	// panel's fighter-slot scroll (one slot per GameData.maxFighterSlots) with its create-fighter button.
	static void BuildFighterStatisticScreen(GameObject screen)
	{
		FighterStatisticScreenView view = screen.GetComponent<FighterStatisticScreenView>();
		// Root is taken to be the screen's parent, so this builder works only on a screen that
		// sits directly under Root.
		GameObject root = screen.transform.parent.gameObject;
		GameObject stats = Child(screen, "Stats");
		// Nine bars; unlike the create-fighter list, there are no Health, Energy or Time bars, and
		// each name label shows the raw stat name.
		string[] statNames = { "Strength", "Dexterity", "Constitution", "Speed", "Grappling", "StandUpAttack", "StandUpDefence",
			"OnTheGroundAttack", "OnTheGroundDefence" };
		StatisticBar[] bars = new StatisticBar[statNames.Length];
		for (int i = 0; i < bars.Length; i++)
		{
			GameObject bar = Child(stats, statNames[i]);
			Child(bar, "statBarName").AddComponent<UILabel>().text = statNames[i];
			Child(bar, "statBarValue_left").AddComponent<UILabel>();
			Child(bar, "statBarValue_right").AddComponent<UILabel>();
			bars[i] = bar.AddComponent<StatisticBar>();
		}
		Set(view, "_statBars", bars);

		// The group panel is linked to MainScene, to this view and to the top bar controller, all
		// taken from Root's existing children.
		GroupPanel group = Child(screen, "_groupPanel").AddComponent<GroupPanel>();
		Set(view, "_groupPanel", group);
		Set(group, "_ms", root.GetComponent<MainScene>());
		Set(group, "_fighterStatView", view);
		Set(group, "_topBarController", Child(root, "TopBar").GetComponent<TopBarController>());
		// The slot count is the literal 3, Slot0 to Slot2, each with a Texture child. The one
		// scroll is stored on the group panel, on the view and on the tutorial component.
		ScrollViewScaleCenteredChild scroll = CenteredScroll(group.gameObject, "_scaleScroll", "Slot", 3, it => Child(it, "Texture").AddComponent<UITexture>());
		Set(group, "_scaleScroll", scroll);
		Set(view, "_groupScrollController", scroll);
		Set(screen.GetComponent<FighterStatisticScreenTutorial>(), "_scaleCentered", scroll);
		GameObject statPanel = Child(group.gameObject, "_mainStatPanel");
		statPanel.AddComponent<UIScrollView>();
		Set(group, "_mainStatPanel", statPanel.AddComponent<MainStatPanel>());
		GameObject create = Child(group.gameObject, "_createNewFighterButton");
		create.AddComponent<UIButton>().onClick.Add(new EventDelegate(screen.GetComponent<FighterStatisticScreenController>(), "OnCreateNewFighterButtonClick"));
		Set(group, "_createNewFighterButton", create);
		GymUpgradePanel gym = Child(screen, "_gymPanel").AddComponent<GymUpgradePanel>();
		Set(gym, "_mainScene", root.GetComponent<MainScene>());
		Set(view, "_gymPanel", gym);

		TabulatorsBarController tabBar = Child(screen, "_tabulatorsBarController").AddComponent<TabulatorsBarController>();
		Set(view, "_tabulatorsBarController", tabBar);
		var tabs = new List<Tab>();
		var lines = new List<UISprite>();
		var locks = new List<UISprite>();
		GameObject[] contents = { stats, group.gameObject, gym.gameObject };
		foreach (string name in new[] { "StatsTab", "GroupTab", "GymTab" })
		{
			GameObject go = Child(screen, name);
			go.AddComponent<UISprite>();
			Tab tab = go.AddComponent<Tab>();
			tab.panelToActivate = Child(go, "Panel").AddComponent<UIPanel>();
			Set(tab, "_spriteToActivate", Child(go, "_spriteToActivate").AddComponent<UISprite>());
			// The tabs are built in the order stats, group, gym. tabs.Count is still the current
			// tab's index at this point, so it picks the matching content object.
			tab._tabObjects.Add(contents[tabs.Count]);
			EventDelegate click = new EventDelegate(view, "OnTabClick");
			// The tab itself is passed as the click parameter, so OnTabClick receives the tab that
			// was pressed.
			click.parameters[0] = new EventDelegate.Parameter(tab, null);
			go.AddComponent<UIButton>().onClick.Add(click);
			tabs.Add(tab);
			// tabs.Count is read after the Add, so the lines are named TabLine1 to TabLine3. They
			// sit under the tab bar, while the lock icons sit under each tab.
			lines.Add(Child(tabBar.gameObject, "TabLine" + tabs.Count).AddComponent<UISprite>());
			locks.Add(Child(go, "LockedIcon").AddComponent<UISprite>());
		}
		view._tabs = tabs;
		Set(tabBar, "TabLines", lines);
		Set(tabBar, "TabLockedIcons", locks);
	}

	// The training screen: five tabs (strength, agility, cardio, speed, skills) whose panels hold the training hexes the view
	// instantiates from its prefab, five slots to drop them on, the combo book (closed), the stat change bars and the buttons; the
	// training summary's slots, stat labels and a link back to the training screen; the training info popup's stat labels.
	static void BuildTrainingScreen(GameObject screen, GameObject summary, GameObject info)
	{
		TrainingScreenController controller = screen.GetComponent<TrainingScreenController>();
		TrainingScreenView view = screen.GetComponent<TrainingScreenView>();
		// A local helper that makes a child with a sprite and a button but no click handler;
		// callers add their own handlers.
		Func<GameObject, string, UIButton> button = (parent, name) =>
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UISprite>();
			return go.AddComponent<UIButton>();
		};

		var tabs = new List<Tab>();
		foreach (string name in new[] { "StrengthTab", "AgilityTab", "CardioTab", "SpeedTab", "SkillsTab" })
		{
			// All five tabs sit under one shared Tabs child. Each tab's Trainings child is at once
			// its grid, its scroll view and its panel.
			GameObject tab = Child(Child(screen, "Tabs"), name);
			tab.AddComponent<UIWidget>();
			GameObject panel = Child(tab, "Trainings");
			panel.AddComponent<UIGrid>();
			panel.AddComponent<UIScrollView>();
			tabs.Add(tab.AddComponent<Tab>());
			// The panel added last is the one the tab activates; tabs[tabs.Count - 1] is the tab
			// added just before it.
			tabs[tabs.Count - 1].panelToActivate = panel.AddComponent<UIPanel>();
		}
		Set(view, "_tabs", tabs);

		// Each call to TrainingHexPrefab builds a new prefab, so the trainer meta screen gets a
		// separate one.
		Set(view, "_trainingHexPrefab", TrainingHexPrefab());

		var slots = new List<ActiveTrainingField>();
		// Five draggable slots, Slot0 to Slot4, under a Slots child.
		for (int i = 0; i < 5; i++)
			slots.Add(TrainingField(Child(screen, "Slots"), "Slot" + i, true));
		Set(view, "_activeTrainingFields", slots);
		UIButton train = button(screen, "_trainButton");
		train.onClick.Add(new EventDelegate(controller, "OnTrainButtonClick"));
		Set(view, "_trainButton", train);

		GameObject comboList = Child(screen, "_comboList");
		ComboList list = comboList.AddComponent<ComboList>();
		// Four combo book pages, Combo0 to Combo3, each with five slots that cannot be dragged.
		ComboBookElement[] elements = new ComboBookElement[4];
		for (int i = 0; i < elements.Length; i++)
		{
			GameObject element = Child(comboList, "Combo" + i);
			elements[i] = element.AddComponent<ComboBookElement>();
			var fields = new List<ActiveTrainingField>();
			for (int j = 0; j < 5; j++)
				fields.Add(TrainingField(element, "Slot" + j, false));
			Set(elements[i], "_trainingFields", fields);
			// The parameter is bound to the element's combo member, so pressing set passes that
			// element's current combo to SetCombo.
			EventDelegate setCombo = new EventDelegate(view, "SetCombo");
			setCombo.parameters[0].obj = elements[i];
			setCombo.parameters[0].field = "combo";
			UIButton set = button(element, "_setButton");
			set.onClick.Add(setCombo);
			Set(elements[i], "_setButton", set);
		}
		Set(list, "_comboElements", elements);
		Set(list, "_leftArrow", Button(comboList, "_leftArrow", list, "OnLeftArrowButtonClick"));
		Set(list, "_rightArrow", Button(comboList, "_rightArrow", list, "OnRightArrowButtonClick"));
		Set(view, "_comboList", list);
		// The book is deactivated after it is wired, so it starts closed; the list button calls
		// the list's ShowAndHide.
		comboList.SetActive(false);
		UIButton comboListButton = button(screen, "_comboListButton");
		comboListButton.onClick.Add(new EventDelegate(list, "ShowAndHide"));
		Set(view, "_comboListButton", comboListButton);

		GameObject statChange = Child(screen, "_statChangeScroll");
		var bars = new List<TrainingScreenStatChange>();
		// One change bar per FighterData.Attribute value, named after the value and ordered as
		// Enum.GetValues returns them. Adding a value to the enum adds a bar here without any
		// other change.
		foreach (com.gardedex.mma.shared.data.FighterData.Attribute a in Enum.GetValues(typeof(com.gardedex.mma.shared.data.FighterData.Attribute)))
		{
			TrainingScreenStatChange bar = Child(statChange, a.ToString()).AddComponent<TrainingScreenStatChange>();
			bar.statName = a;
			bars.Add(bar);
		}
		// This adds the StatChangeScroll, and the next line reads it back, so both refer to the
		// same component.
		Set(statChange.AddComponent<StatChangeScroll>(), "_statChange", bars);
		Set(view, "_statChangeScroll", statChange.GetComponent<StatChangeScroll>());
		GameObject stats = Child(screen, "_mainStatPanel");
		stats.AddComponent<UIScrollView>();
		Set(view, "_mainStatPanel", stats.AddComponent<MainStatPanel>());

		// The summary view's public lists are replaced with new lists, so anything they held
		// before is dropped.
		TrainingSummaryScreenView summaryView = summary.GetComponent<TrainingSummaryScreenView>();
		Set(summaryView, "_trainingScreenView", view);
		summaryView._trainingFields = new List<ActiveTrainingField>();
		summaryView._changeStatIcons = new List<UISprite>();
		summaryView._changeStatLabels = new List<UILabel>();
		for (int i = 0; i < 5; i++)
			summaryView._trainingFields.Add(TrainingField(Child(summary, "Slots"), "Slot" + i, false));
		// The summary has nine stat rows and the info popup below has seven. In each case the icon
		// and label lists are filled pair by pair, so index i in one matches index i in the other.
		for (int i = 0; i < 9; i++)
		{
			GameObject stat = Child(Child(summary, "Stats"), "Stat" + i);
			summaryView._changeStatIcons.Add(Child(stat, "Icon").AddComponent<UISprite>());
			summaryView._changeStatLabels.Add(Child(stat, "Value").AddComponent<UILabel>());
		}
		Child(summary, "_comboLabel").AddComponent<TweenScale>();
		Set(summaryView, "_comboLabel", Child(summary, "_comboLabel").AddComponent<UILabel>());
		button(summary, "OKButton").onClick.Add(new EventDelegate(summary.GetComponent<TrainingSummaryScreenController>(), "OnOKButtonClick"));

		var infoIcons = new List<UISprite>();
		var infoLabels = new List<UILabel>();
		for (int i = 0; i < 7; i++)
		{
			GameObject stat = Child(Child(info, "Stats"), "Stat" + i);
			infoIcons.Add(Child(stat, "Icon").AddComponent<UISprite>());
			infoLabels.Add(Child(stat, "Value").AddComponent<UILabel>());
		}
		TrainingInfoPopupView infoView = info.GetComponent<TrainingInfoPopupView>();
		Set(infoView, "_statIcons", infoIcons);
		Set(infoView, "_statLabels", infoLabels);
		// The info popup reaches FighterStatisticScreen by name through Root, so that screen must
		// already exist under Root.
		Set(infoView, "_fighterStatisticScreenView", screen.transform.parent.FindChild("FighterStatisticScreen").GetComponent<FighterStatisticScreenView>());
		button(info, "CloseButton").onClick.Add(new EventDelegate(info.GetComponent<TrainingInfoPopupController>(), "OnClosePopupButtonClick"));
	}

	// The trainer meta screen: the summary panel (style button, three coach slots each selecting itself and opening the coach
	// panel, trainings button, total cost, accept/cancel), the style and coach panels with their centred scrolls (a child per
	// style/coach, named by the panel) and accept/cancel buttons, the training panel with its slots, hex prefab, info popup and
	// done button, the confirmation popup.
	static void BuildTrainerMetaScreen(GameObject screen)
	{
		TrainerMetaScreenController controller = screen.GetComponent<TrainerMetaScreenController>();
		TrainerMetaScreenView view = screen.GetComponent<TrainerMetaScreenView>();
		// The warning popup is built by the WarningPanel helper and stored in a public field of
		// the controller.
		controller.warningPopup = WarningPanel(screen, "warningPopup");
		// A local helper for a four-item centred scroll whose items each hold a StyleSelection
		// with a Texture child. Both the style scroll and the coach scroll use it, so the coach
		// items also carry a StyleSelection.
		Func<GameObject, string, ScrollViewScaleCenteredChild> scroll = (parent, name) => CenteredScroll(parent, name, "Item", 4,
			it => Set(it.AddComponent<StyleSelection>(), "_texture", Child(it, "Texture").AddComponent<UITexture>()));

		GameObject summary = Child(screen, "_summaryPanel");
		Set(view, "_summaryPanel", summary);
		Button(summary, "StyleButton", view, "ActivateStylePanel");
		List<TrainerSlot> slots = new List<TrainerSlot>();
		for (int i = 0; i < 3; i++)
		{
			// Each coach slot's button first calls SelectSlot and then ActivateCoachPanel, in the
			// order they are added.
			UIButton b = Button(summary, "CoachSlot" + i, view, "SelectSlot");
			TrainerSlot slot = b.gameObject.AddComponent<TrainerSlot>();
			// Button added SelectSlot as onClick[0]. The TrainerSlot exists only after Button
			// returns, so its parameter is filled in afterwards.
			b.onClick[0].parameters[0] = new EventDelegate.Parameter(slot, null);
			b.onClick.Add(new EventDelegate(view, "ActivateCoachPanel"));
			slots.Add(slot);
		}
		Set(view, "coachesSlots", slots);
		// TraingsButton and TraningPanel are spelled as the view's members are; the strings passed
		// to Set must keep that spelling.
		Set(view, "TraingsButton", Button(summary, "TraingsButton", view, "ActivateTrainingPanel"));
		GameObject cost = Child(summary, "totalCostToHide");
		Set(view, "totalCostToHide", cost);
		// totalCostLabels gets a list with one element, the TotalCost label.
		Set(view, "totalCostLabels", new List<UILabel> { Child(cost, "TotalCost").AddComponent<UILabel>() });
		Set(view, "selectedStyleTexture", Child(summary, "selectedStyleTexture").AddComponent<UITexture>());
		Set(view, "selectedSlotNameLabel", Child(summary, "selectedSlotNameLabel").AddComponent<UILabel>());
		Button(summary, "AcceptButton", controller, "ShowConfirmationPopup");
		Button(summary, "CancelButton", controller, "CancelbuttonClick");

		view.StylePanel = Child(screen, "StylePanel").AddComponent<StyleSelectionPanel>();
		ScrollViewScaleCenteredChild styles = scroll(view.StylePanel.gameObject, "Styles");
		Set(view.StylePanel, "_scaleCenteredChild", styles);
		Set(view, "_changeStyleScrollController", styles);
		// Accepting a style calls AcceptStyle and then returns to the summary; the cancel button
		// only returns.
		UIButton acceptStyle = Button(view.StylePanel.gameObject, "_acceptButton", view, "AcceptStyle");
		acceptStyle.onClick.Add(new EventDelegate(view, "ActivateSummaryPanel"));
		Set(view.StylePanel, "_acceptButton", acceptStyle);
		Set(view, "CancelStyleButton", Button(view.StylePanel.gameObject, "CancelStyleButton", view, "ActivateSummaryPanel"));

		view.CoachPanel = Child(screen, "CoachPanel").AddComponent<CoachSelectionPanel>();
		ScrollViewScaleCenteredChild coaches = scroll(view.CoachPanel.gameObject, "Coaches");
		Set(view.CoachPanel, "_scaleCenteredChild", coaches);
		Set(view, "_changeCoachScrollController", coaches);
		UIButton acceptCoach = Button(view.CoachPanel.gameObject, "_acceptButton", view, "AddCoach");
		acceptCoach.onClick.Add(new EventDelegate(view, "ActivateSummaryPanel"));
		Set(view.CoachPanel, "_acceptButton", acceptCoach);
		Set(view, "CancelCoachButton", Button(view.CoachPanel.gameObject, "CancelCoachButton", view, "ActivateSummaryPanel"));
		List<GameObject> coachTrainings = new List<GameObject>();
		// Two icons, Training0 and Training1, each call the coach panel's ShowTrainingInfo with
		// its own GameObject as the parameter.
		for (int i = 0; i < 2; i++)
		{
			UIButton b = Button(view.CoachPanel.gameObject, "Training" + i, view.CoachPanel, "ShowTrainingInfo");
			b.onClick[0].parameters[0] = new EventDelegate.Parameter(b.gameObject);
			coachTrainings.Add(b.gameObject);
		}
		Set(view.CoachPanel, "_coachTranings", coachTrainings);

		view.TraningPanel = Child(screen, "TraningPanel").AddComponent<TrainingSelectionPanel>();
		GameObject panel = view.TraningPanel.gameObject;
		GameObject active = Child(panel, "Slots");
		List<ActiveTrainingField> fields = new List<ActiveTrainingField>();
		// This panel has four active slots, while the training screen has five.
		for (int i = 0; i < 4; i++)
			fields.Add(TrainingField(active, "Slot" + i, true));
		Set(view.TraningPanel, "_trainingsSlots", fields);
		Set(view.TraningPanel, "_activeTrainingsContainer", active);
		GameObject available = Child(panel, "Trainings");
		available.AddComponent<UIGrid>();
		available.AddComponent<UIScrollView>();
		Set(view.TraningPanel, "_availableTrainingsContainer", available);
		Set(view.TraningPanel, "_trainingHexPrefab", TrainingHexPrefab());
		Set(view.TraningPanel, "_view", view);
		GameObject categories = Child(panel, "Categories");
		// Categories is a centred scroll made by hand, without the item children or the ball
		// labels that CenteredScroll would add.
		categories.AddComponent<UICenterOnChild>();
		Set(view.TraningPanel, "_scaleCenteredChild", categories.AddComponent<ScrollViewScaleCenteredChild>());
		TrainingInfoSmallPopup popup = Child(panel, "_popupScript").AddComponent<TrainingInfoSmallPopup>();
		// One row per stat abbreviation. Each row object is stored in the popup field of the same
		// name, so all nine names must be fields of TrainingInfoSmallPopup.
		foreach (string stat in new[] { "STR", "AGL", "CAR", "SPE", "GR", "SDA", "SDD", "GGA", "GGD" })
		{
			GameObject go = Child(popup.gameObject, stat);
			go.AddComponent<UISprite>();
			Child(go, "Value").AddComponent<UILabel>();
			Set(popup, stat, go);
		}
		Button(popup.gameObject, "OKButton", popup, "OnOKClick");
		Set(view.TraningPanel, "_popupScript", popup);
		// The done button returns straight to the summary panel.
		Button(panel, "DoneButton", view, "ActivateSummaryPanel");
	}

	// A training slot (the training screen's, the combo book's, the trainer meta screen's): its drag-drop, intensification
	// sprites, collider and widget.
	static ActiveTrainingField TrainingField(GameObject parent, string name, bool draggable)
	{
		GameObject go = Child(parent, name);
		// The drag-drop flag takes the value of draggable: true for the slots of the training
		// screen and the trainer screen, false for the combo book's and the summary's.
		Set(go.AddComponent<TrainingDragDrop>(), "_activeTrainingField", draggable);
		UISprite[] levels = new UISprite[3];
		// Intensification1 to Intensification3 each hold a Sprite child; the array is zero-based,
		// so _intensification[0] comes from Intensification1.
		for (int i = 0; i < levels.Length; i++)
			levels[i] = Child(Child(go, "Intensification" + (i + 1)), "Sprite").AddComponent<UISprite>();
		// The collider lets NGUI's events reach the slot. TrainingDragDrop is added before
		// ActiveTrainingField and is fetched back to link the two.
		go.AddComponent<BoxCollider>();
		ActiveTrainingField f = go.AddComponent<ActiveTrainingField>();
		Set(f, "_widget", go.AddComponent<UIWidget>());
		Set(f, "_dragDrop", go.GetComponent<TrainingDragDrop>());
		Set(f, "_intensification", levels);
		return f;
	}

	// The training hex prefab: its button, icon and drag-drop.
	static GameObject TrainingHexPrefab()
	{
		// The hex is created as a top-level object, not under Root, before it becomes a prefab
		// through Player.MakePrefab.
		GameObject hex = new GameObject("TrainingHex");
		hex.AddComponent<UIWidget>();
		UIButton hexButton = hex.AddComponent<UIButton>();
		TrainingHex th = hex.AddComponent<TrainingHex>();
		UISprite icon = Child(hex, "_trainingIcon").AddComponent<UISprite>();
		Set(th, "_trainingIcon", icon);
		Set(th, "_button", hexButton);
		Set(th, "_trainingDragDrop", hex.AddComponent<TrainingDragDrop>());
		// The hex and its drag-drop share one icon sprite.
		Set(hex.GetComponent<TrainingDragDrop>(), "_icon", icon);
		Player.MakePrefab(hex);
		return hex;
	}

	// The level-up popup's OK/abort buttons and the statistics screen's level point controls it leads to: each +/- button
	// runs its MainStatChangeControl and the view's OnChangeStatClick; OK sends the points.
	static void BuildLevelUpPopup(GameObject popup, GameObject statistics)
	{
		LevelUpPopupController controller = popup.GetComponent<LevelUpPopupController>();
		foreach (string method in new[] { "OnOKClick", "OnAbortClick" })
		{
			// The same name trimming as on the home screen: OnOKClick gives OK, then "Button" is
			// appended to make OKButton; OnAbortClick gives AbortButton.
			GameObject go = Child(popup, method.Substring(2, method.Length - 7) + "Button");
			go.AddComponent<UISprite>();
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(controller, method));
		}
		FighterStatisticScreenView view = statistics.GetComponent<FighterStatisticScreenView>();
		// Three point controls on the statistics screen, each with an increase and a decrease
		// button. Each button calls its control's OnChangePointsValueClick first and then the
		// view's OnChangeStatClick.
		foreach (string name in new[] { "_hpChange", "_energyChange", "_timeChange" })
		{
			GameObject go = Child(statistics, name);
			MainStatChangeControl control = go.AddComponent<MainStatChangeControl>();
			Set(view, name, control);
			foreach (string button in new[] { "_increaseButton", "_decreaseButton" })
			{
				UIButton b = Child(go, button).AddComponent<UIButton>();
				b.onClick.Add(new EventDelegate(control, "OnChangePointsValueClick"));
				b.onClick.Add(new EventDelegate(view, "OnChangeStatClick"));
				// The button is stored in the control's field named after its child,
				// _increaseButton or _decreaseButton.
				Set(control, button, b);
			}
		}
		// Unlike the popup's buttons, the OK button gets no sprite.
		view._okButton = Child(statistics, "_okButton").AddComponent<UIButton>();
		view._okButton.onClick.Add(new EventDelegate(statistics.GetComponent<FighterStatisticScreenController>(), "OnOKClick"));
	}

	// The match opponent screen: the tutorial fight maker, the three tabs (ranked, illegal, duel; buttons wired to ActivateTab)
	// with their scroll panels and grids, the lock icons of the tab bar, the opponent bar prefab, and the buttons of the illegal
	// fight bar and the challenge bar wired to the handlers the scene's buttons call.
	static void BuildMatchOpponentScreen(GameObject screen)
	{
		MatchOpponentScreenController controller = screen.GetComponent<MatchOpponentScreenController>();
		MatchOpponentScreenView view = screen.GetComponent<MatchOpponentScreenView>();
		screen.AddComponent<FakeFightPreparationController>();
		// Like the other local helpers, except that a sprite is added only when the child has
		// none, so a reused child keeps a single sprite.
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
			// The tab is created after the button, so the first parameter of the ActivateTab
			// delegate is filled in afterwards.
			b.onClick[0].parameters[0] = new EventDelegate.Parameter(tab);
			Set(tab, "_spriteToActivate", Child(tab.gameObject, "_spriteToActivate").AddComponent<UISprite>());
			GameObject panel = Child(tab.gameObject, "Panel");
			tab.panelToActivate = panel.AddComponent<UIPanel>();
			// Each tab's scroll panel gets its own vertical scroll bar and a Grid child with
			// MyGrid; the opponent bars below are placed into that Grid.
			panel.AddComponent<UIScrollView>().verticalScrollBar = Child(tab.gameObject, "ScrollBar").AddComponent<UIProgressBar>();
			Child(panel, "Grid").AddComponent<MyGrid>();
			tab._tabObjects.Add(panel);
			Set(view, tabNames[i], tab);
			// view._tabs must already hold at least three entries. Indexes 0 to 2 are ranked,
			// illegal and duel, in tabNames order.
			view._tabs[i] = tab;
		}
		GameObject stats = Child(screen, "_mainStatPanel");
		stats.AddComponent<UIScrollView>();
		Set(view, "_mainStatPanel", stats.AddComponent<MainStatPanel>());
		GameObject tabBar = Child(screen, "_tabulatorsBarController");
		var locks = new List<UISprite>();
		foreach (string name in new[] { "RankLock", "IllegalLock", "DuelLock" })
			locks.Add(Child(tabBar, name).AddComponent<UISprite>());
		Set(tabBar.AddComponent<TabulatorsBarController>(), "TabLockedIcons", locks);

		// The opponent bar is built as a top-level prefab and stored on the view, then cloned for
		// the bars made in advance.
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
		// the scene holds 30 inactive bars under each tab's grid (ranked, illegal, duel), which every visit reuses
		view.OpponentsBars = new List<OpponentSelectionBar>();
		// OpponentsBars is replaced by a new list, while ChallengeOpponentsBars and
		// DuelOpponentsBars are used as they are and must already exist. bars[i] pairs with tab i.
		List<OpponentSelectionBar>[] bars = { view.OpponentsBars, view.ChallengeOpponentsBars, view.DuelOpponentsBars };
		for (int i = 0; i < bars.Length; i++)
			for (int j = 0; j < 30; j++)
			{
				// Each clone is deactivated right after it is created, so every bar made in
				// advance starts hidden.
				GameObject go = NGUITools.AddChild(Child(view._tabs[i].panelToActivate.gameObject, "Grid"), bar);
				go.SetActive(false);
				bars[i].Add(go.GetComponent<OpponentSelectionBar>());
			}

		SetUpIllegalFightBar illegal = Child(screen, "_illegalFightBar").AddComponent<SetUpIllegalFightBar>();
		// The illegal fight bar and the controller refer to each other, through the bar's public
		// field and the controller's private one.
		illegal._controller = controller;
		Set(controller, "_illegalFightBar", illegal);
		GameObject challenge = Child(screen, "_setChallengeBar");
		SetChallengeBar c = challenge.AddComponent<SetChallengeBar>();
		Set(view, "_setChallengeBar", c);
		Set(c, "_setChallengeButton", button(challenge, "_setChallengeButton", c, "OnSetButtonClick"));
		Set(c, "_cancelChallengeButton", button(challenge, "_cancelChallengeButton", controller, "OnCancelChallengeButtonClick"));
		Set(c, "_abortChallengeButton", button(challenge, "_abortChallengeButton", c, "OnAbortButtonClick"));
		// Accept runs the bar's OnAcceptButtonClick first and then the controller's
		// OnConfirmClick.
		UIButton accept = button(challenge, "_acceptChallengeButton", c, "OnAcceptButtonClick");
		accept.onClick.Add(new EventDelegate(controller, "OnConfirmClick"));
		Set(c, "_acceptChallengeButton", accept);
		Set(c, "_leftArrowButton", button(challenge, "_leftArrowButton", c, "OnLeftArrowButtonClick"));
		Set(c, "_rightArrowButton", button(challenge, "_rightArrowButton", c, "OnRightArrowButtonClick"));
		// The cash-type button is wired to ChangeCashType but is not stored in any field.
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
			// Each avatar object carries both a TweenPosition and the texture handed to the card.
			Set(card, name, avatar.AddComponent<UITexture>());
		}
		Set(view, "_preFightScreenFighterInfo", card);
		GameObject animation = Child(screen, "_fightAnimationPanel");
		GameObject winnerText = Child(animation, "WinnerText");
		winnerText.AddComponent<UILabel>();
		// The order of the tweeners list is the fight text's scale tween first, then the winner
		// text's alpha tween.
		Set(animation.AddComponent<FightAnimationPanel>(), "_textTweeners", new List<UITweener> {
			Child(animation, "FightText").AddComponent<TweenScale>(), winnerText.AddComponent<TweenAlpha>() });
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
		// Each label object gets a UILabel for the view, a TweenScale, and an AnimatedLabel for
		// the summary; labels[i] pairs with animated[i].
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

	// The shop: the supplements, boosters and league items tabs with their item bars, the description icons, the buy button
	// and its confirmation popup, the stat panel in its scroll view, the gym background's texture, the shop tutorial's items.
	static void BuildShopScreen(GameObject screen)
	{
		ShopScreenView view = screen.GetComponent<ShopScreenView>();
		screen.AddComponent<FakeShopItemsController>();
		// Five item bars per tab, Item0 to Item4, on each of the three tabs.
		Set(view, "_tabs", ItemTabs(screen, view, 5));
		// Three description icons, Icon0 to Icon2.
		Set(view, "_itemDescriptionIcons", Sprites(Child(screen, "_itemDescriptionIcons"), 3));
		Set(view, "_confirmationPopup", WarningPanel(screen, "_confirmationPopup"));
		Set(view, "_buyButton", Button(screen, "_buyButton", screen.GetComponent<ShopScreenController>(), "OnBuyItemClick"));
		Set(view, "_mainStatPanel", StatPanel(screen));
		Set(view, "_gymBackground", GymBackground(screen));
	}

	// The inventory: the supplements, boosters and league items tabs with their item bars, the use button and its warning
	// popup, the stat panel in its scroll view, the gym background's texture.
	static void BuildInventoryScreen(GameObject screen)
	{
		InventoryScreenView view = screen.GetComponent<InventoryScreenView>();
		// The same tabs as the shop, but without description icons, and with a use button in place
		// of the buy button.
		Set(view, "_tabs", ItemTabs(screen, view, 5));
		Set(view, "_confirmationPopup", WarningPanel(screen, "_confirmationPopup"));
		Set(view, "_useButton", Button(screen, "_useButton", screen.GetComponent<InventoryScreenController>(), "OnUseItemClick"));
		Set(view, "_mainStatPanel", StatPanel(screen));
		Set(view, "_gymBackground", GymBackground(screen));
	}

	// The active boosters: a grid of five item bars (three boosters, two league item increases).
	static void BuildBoostersScreen(GameObject screen)
	{
		GameObject grid = Child(screen, "_myGrid");
		Set(screen.GetComponent<BoostersScreenView>(), "_myGrid", grid.AddComponent<MyGrid>());
		// Five bars, Booster0 to Booster4, placed directly on the grid without tabs.
		for (int i = 0; i < 5; i++)
			ItemBar(grid, "Booster" + i);
	}

	// The statistics screen's gym upgrade panel: the next gym's training icons (each showing its training's info), the unlock
	// button; the gym tab's button also updates the panel.
	static void BuildGymUpgradePanel(GameObject screen)
	{
		// This uses GetComponent, so BuildFighterStatisticScreen must already have added
		// GymUpgradePanel to _gymPanel.
		GymUpgradePanel gym = Child(screen, "_gymPanel").GetComponent<GymUpgradePanel>();
		GameObject parent = Child(gym.gameObject, "_trainingsParent");
		Set(gym, "_trainingsParent", parent);
		List<GameObject> trainings = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			GameObject icon = Child(parent, "Training" + i);
			icon.AddComponent<UISprite>();
			EventDelegate info = new EventDelegate(gym, "ShowTrainingInfo");
			// Each icon passes its own GameObject to ShowTrainingInfo.
			info.parameters[0] = new EventDelegate.Parameter(icon);
			icon.AddComponent<UIButton>().onClick.Add(info);
			trainings.Add(icon);
		}
		Set(gym, "_Tranings", trainings);
		Set(gym, "_unlockGymButton", Button(gym.gameObject, "_unlockGymButton", gym, "OnUnlockButtonClick"));
		// GymTab's button already calls the view's OnTabClick; UpdateGymPanel is appended to run
		// after it.
		Child(screen, "GymTab").GetComponent<UIButton>().onClick.Add(new EventDelegate(screen.GetComponent<FighterStatisticScreenView>(), "UpdateGymPanel"));
	}

	// The statistics screen's group panel: the buy-slot object with its buy button; the group tab's button also updates the panel.
	static void BuildGroupPanel(GameObject screen)
	{
		// Like the gym panel, this depends on BuildFighterStatisticScreen having added GroupPanel
		// and the GroupTab button. UpdateGroupPanel runs after OnTabClick.
		GroupPanel group = Child(screen, "_groupPanel").GetComponent<GroupPanel>();
		GameObject buy = Child(group.gameObject, "_buyNewSlotObject");
		Button(buy, "BuyButton", group, "OnBuyNewFighterSlotButtonClick");
		Set(group, "_buyNewSlotObject", buy);
		Child(screen, "GroupTab").GetComponent<UIButton>().onClick.Add(new EventDelegate(screen.GetComponent<FighterStatisticScreenView>(), "UpdateGroupPanel"));
	}

	// The bank: five credit packs and five premium packs, each a BankItem with its buy button.
	static void BuildMoneyShopScreen(GameObject screen)
	{
		MoneyShopScreenView view = screen.GetComponent<MoneyShopScreenView>();
		// Field and child names are built from the kind: _creditsItemsObject and _creditsBankItems
		// first, then _premiumItemsObject and _premiumBankItems.
		foreach (string kind in new[] { "credits", "premium" })
		{
			GameObject items = Child(screen, "_" + kind + "ItemsObject");
			Set(view, "_" + kind + "ItemsObject", items);
			List<BankItem> list = new List<BankItem>();
			for (int i = 0; i < 5; i++)
				list.Add(Child(items, "Pack" + i).AddComponent<BankItem>());
			Set(view, "_" + kind + "BankItems", list);
		}
	}

	// The item category tabs of the shop and the inventory: a button each calling view.OnTabClick(tab), its panel holding the
	// grid of item bars (each bar its own main button).
	static List<Tab> ItemTabs(GameObject screen, MonoBehaviour view, int bars)
	{
		List<Tab> tabs = new List<Tab>();
		// There are always three tabs, and the bars count applies to each, so 5 gives fifteen bars
		// in all.
		foreach (string name in new[] { "SupplementsTab", "BoostersTab", "LeagueItemsTab" })
		{
			GameObject go = Child(screen, name);
			go.AddComponent<UISprite>();
			Tab tab = go.AddComponent<Tab>();
			EventDelegate click = new EventDelegate(view, "OnTabClick");
			click.parameters[0] = new EventDelegate.Parameter(tab, null);
			go.AddComponent<UIButton>().onClick.Add(click);
			Set(tab, "_spriteToActivate", Child(go, "_spriteToActivate").AddComponent<UISprite>());
			GameObject items = Child(go, "Items");
			// The Items child is at once the tab's panel, its scroll view and its grid; one
			// progress bar serves as both of its scroll bars.
			tab.panelToActivate = items.AddComponent<UIPanel>();
			UIScrollView scroll = items.AddComponent<UIScrollView>();
			scroll.horizontalScrollBar = scroll.verticalScrollBar = Child(go, "ScrollBar").AddComponent<UIProgressBar>();
			items.AddComponent<MyGrid>();
			for (int i = 0; i < bars; i++)
				ItemBar(items, "Item" + i);
			tabs.Add(tab);
		}
		return tabs;
	}

	// An item bar: its own button is its main button, with its tween and three boost icons.
	static ItemBar ItemBar(GameObject parent, string name)
	{
		GameObject bar = Child(parent, name);
		bar.AddComponent<TweenScale>();
		UIButton main = bar.AddComponent<UIButton>();
		ItemBar ib = bar.AddComponent<ItemBar>();
		Set(ib, "_mainButton", main);
		Set(ib, "_boostIcons", Sprites(Child(bar, "_boostIcons"), 3));
		return ib;
	}

	/// <summary>
	/// Finds or creates Icon0 to Icon(count - 1) under the parent, adds a UISprite to each and
	/// returns them in index order; a count of 0 gives an empty array.
	/// </summary>
	static UISprite[] Sprites(GameObject parent, int count)
	{
		UISprite[] sprites = new UISprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Child(parent, "Icon" + i).AddComponent<UISprite>();
		return sprites;
	}

	/// <summary>
	/// Adds a new UIButton whose onClick list holds only this handler. Callers can therefore reach
	/// the handler as onClick[0] to set its parameter.
	/// </summary>
	static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<UISprite>();
		UIButton b = go.AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	// A WarningPanel: its first child is the popup it shows and hides, holding the buttons and labels.
	static WarningPanel WarningPanel(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		GameObject popup = Child(go, "Popup");
		WarningPanel panel = go.AddComponent<WarningPanel>();
		// The three buttons and five labels sit under the Popup child and are stored in the
		// panel's fields of the same names.
		foreach (string b in new[] { "okButton", "cancelButton", "bankButton" })
		{
			GameObject button = Child(popup, b);
			button.AddComponent<UISprite>();
			Set(panel, b, button.AddComponent<UIButton>());
		}
		foreach (string l in new[] { "okButtonText", "cancelButtonText", "bankButtonText", "messageLabel", "titleLabel" })
			Set(panel, l, Child(popup, l).AddComponent<UILabel>());
		return panel;
	}

	// The hp/energy/time panel (MainStatPanel) in the scroll view that its ShowHidePanel slides.
	static MainStatPanel StatPanel(GameObject screen)
	{
		// Makes the same stat panel that other builders make inline: a scroll view and a
		// MainStatPanel on _mainStatPanel.
		GameObject go = Child(screen, "_mainStatPanel");
		go.AddComponent<UIScrollView>();
		return go.AddComponent<MainStatPanel>();
	}

	// The gym background as the scene has it: showing the first gym's texture.
	static UITexture GymBackground(GameObject screen)
	{
		UITexture texture = Child(screen, "_gymBackground").AddComponent<UITexture>();
		// Loads the resource at the gym path plus the gym name prefix plus "1". If nothing is
		// found, the cast gives null and the texture stays empty.
		texture.mainTexture = (Texture)Resources.Load(LocalizationManager.gymResourcesPath + LocalizationManager.gymNamePrefix + "1");
		return texture;
	}

	// The tutorial steps of the create-fighter wizard and the home screen: each step's panel holds its label (the text's key
	// serialized on the step) and its finishing buttons; the wizard's steps end on the page's own buttons, the home screen's
	// on their OK or skip button with the step's mask flag and reward, then the home screen checks for its next step.
	static void BuildTutorialSteps(GameObject createFighter, GameObject home)
	{
		HomeScreenView homeView = home.GetComponent<HomeScreenView>();
		// A local helper that adds a TutorialStep on the named child, with a Panel holding the
		// label, the text key, an empty reward and an empty finish list. It stores the step in the
		// view's field of the same name.
		Func<GameObject, MonoBehaviour, string, string, TutorialStep> step = (screen, view, field, key) =>
		{
			TutorialStep s = Child(screen, field).AddComponent<TutorialStep>();
			GameObject panel = Child(s.gameObject, "Panel");
			// This UIPanel is what makes Main's later patch pass skip these steps.
			panel.AddComponent<UIPanel>();
			s.tutorialLabel = Child(panel, "tutorialLabel").AddComponent<UILabel>();
			Set(s, "lockitLabelKey", key);
			Set(s, "_reward", new TutorialStep.Reward());
			s.buttonsToFinish = new List<UIButton>();
			Set(view, field, s);
			return s;
		};
		CreateFighterScreenView wizard = createFighter.GetComponent<CreateFighterScreenView>();
		// FindChild accepts slash paths such as Page1/MaleButton, so these reach the buttons that
		// BuildCreateFighterScreen created.
		step(createFighter, wizard, "_chooseSexTutorial", "MET_TEXT_TUT_CHOOSE_SEX").buttonsToFinish.AddRange(new[] {
			Child(createFighter, "Page1/MaleButton").GetComponent<UIButton>(), Child(createFighter, "Page1/FemaleButton").GetComponent<UIButton>() });
		step(createFighter, wizard, "_chooseTypeTutorial", "MET_TEXT_TUT_CHOOSE_TYPE").buttonsToFinish.Add(Child(createFighter, "Page2/NextButton").GetComponent<UIButton>());
		step(createFighter, wizard, "_weightClassTutorial", "MET_TEXT_TUT_WEIGHT_CLASS").buttonsToFinish.Add(Child(createFighter, "Page3/NextButton").GetComponent<UIButton>());
		// Each tuple holds the field name, the tutorial flag, the reward amount and the reward
		// currency. The text key comes from the flag's name, so Train gives MET_TEXT_TUT_TRAIN and
		// Trainers gives MET_TEXT_TUT_TRAINERS.
		foreach (var t in new[] { Tuple.Create("_trainTutorialStep", Tutorial.Tutorials.Train, 50, TutorialStep.Currency.CC),
			Tuple.Create("_fightTutorialStep", Tutorial.Tutorials.Fight, 5, TutorialStep.Currency.PP),
			Tuple.Create("_inventoryTutorialStep", Tutorial.Tutorials.Inventory, 50, TutorialStep.Currency.CC),
			Tuple.Create("_STTSTutorialStep", Tutorial.Tutorials.Trainers, 5, TutorialStep.Currency.PP) })
		{
			TutorialStep s = step(home, homeView, t.Item1, "MET_TEXT_TUT_" + t.Item2.ToString().ToUpper());
			s._TutorialName = t.Item2;
			// This replaces the empty reward the helper set with this step's amount and currency.
			Set(s, "_reward", new TutorialStep.Reward { _amount = t.Item3, _currency = t.Item4 });
			// Child finds the Panel the helper made, so the buttons share that panel with the
			// label.
			GameObject panel = Child(s.gameObject, "Panel");
			s.buttonsToFinish.Add(Child(panel, "OkButton").AddComponent<UIButton>());
			Child(panel, "SkipButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(s, "SkipAndCloseTutorial"));
			// The follow-up delegate calls the home view's CheckTutorials.
			NextTutorialAction next = new NextTutorialAction();
			next.Set(homeView, "CheckTutorials");
			s.NextStepAction = new List<NextTutorialAction> { next };
		}
	}

	// A centred scroll (panel, centring, scaling) of COUNT items side by side, each with its scale tween and what FILL adds,
	// and its ball labels beside it.
	static ScrollViewScaleCenteredChild CenteredScroll(GameObject parent, string name, string item, int count, Action<GameObject> fill)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<UIPanel>();
		go.AddComponent<UICenterOnChild>();
		ScrollViewScaleCenteredChild s = go.AddComponent<ScrollViewScaleCenteredChild>();
		for (int i = 0; i < count; i++)
		{
			GameObject it = Child(go, item + i);
			// Items are spaced 200 units apart along x: item 0 at 0, item 1 at 200, item 3 at 600.
			it.transform.localPosition = new Vector3(i * 200f, 0f, 0f);
			it.AddComponent<TweenScale>();
			fill(it);
		}
		// The ball labels are a sibling object named NAMEBalls under the same parent, for example
		// AvatarsBalls beside Avatars.
		Set(s, "_ballController", Child(parent, name + "Balls").AddComponent<BallLabelController>());
		return s;
	}

	static GameObject Child(GameObject parent, string name)
	{
		// FindChild takes a direct child's name or a slash path such as Page1/MaleButton. On a
		// miss, a new direct child is created and named with the whole string.
		Transform t = parent.transform.FindChild(name);
		// Repeated calls with the same name return the same object, which is how later builders
		// reach what earlier ones created.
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
		// GetField finds public and non-public instance fields declared on the target's runtime
		// type, plus public and protected inherited ones, but not private fields of a base class.
		// An unknown name makes GetField return null and the call throw NullReferenceException,
		// and a value of an incompatible type makes SetValue throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
