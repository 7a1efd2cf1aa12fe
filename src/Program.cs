using System;
using System.Reflection;
using UnityEngine;

// The start: builds the scene that Unity would load (there is no scene file) and runs the player with its console.
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 1)
		{
			BuildConnectorScript();
			return;
		}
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

		BuildSettingsScreen(Child(root, "SettingsScreen"));
		BuildLostConnectionPopup(Child(root, "TopBar"));
		BuildAdminScreen(Child(root, "AdminScreen"));
		BuildMessagePopup(Child(root, "MessagePopup"), Child(root, "AdminScreen"));
		BuildDailyMessagePopup(Child(root, "DailyMessagePopup"), Child(root, "AdminScreen"));
		Player.FillScene(root, gina);
		foreach (TutorialStep step in root.GetComponentsInChildren<TutorialStep>(true))
			if (step.GetComponentsInChildren<UIPanel>(true).Length == 0)
				Child(step.gameObject, "Panel").AddComponent<UIPanel>();
		Player.LoadScene(root, gina);
		Player.Run();
	}

	// The settings screen: volume sliders wired to the controller with their value, the short-log switch pointing at it.
	static void BuildSettingsScreen(GameObject screen)
	{
		SettingsScreenController controller = screen.GetComponent<SettingsScreenController>();
		foreach (string slider in new[] { "_SfxVolume", "_MusicVolume" })
		{
			UISlider s = Child(screen, slider).AddComponent<UISlider>();
			EventDelegate onChange = new EventDelegate(controller, slider == "_SfxVolume" ? "SetSFXVolume" : "SetMusicVolume");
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
		Child(popup, "Label").AddComponent<UILabel>().text = "Met_Text_Connection_Lost";
		popup.SetActive(false);
		Set(topBar.GetComponent<TopBarView>(), "_lostConnectionPopup", popup);
	}

	// The load test scene (one argument): only the ConnectorScript object, which connects, logs in and sends its requests.
	static void BuildConnectorScript()
	{
		GameObject go = new GameObject("ConnectorScript");
		go.AddComponent<ConnectorScript>();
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
