/*
 * Lists a fighter's active boosters and temporary league items as rows in a grid and describes the
 * row the player selects. Init collects the ItemBar children of the grid once and hooks their
 * clicks. UpdateView or IdleUpdate then rebuild _boosters from a FighterData and map it onto those
 * bars in order, hiding the rest. The selection lives in selectedBoosterBar and is dropped when
 * its item no longer appears in the rebuilt list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using com.gardedex.mma.shared.data;

public class BoostersScreenView : View
{
	/// <summary>
	/// Strength given to each of the three regeneration boosters built in PrepareBoosterList; the
	/// temporary league items use 1 instead.
	/// </summary>
	private const int boosterStrength = 3;

	private Gina _gina;

	[SerializeField]
	private MyGrid _myGrid = null;

	[SerializeField]
	private GameObject _itemBarPrefab = null;

	[SerializeField]
	private List<InventoryItemData> _boosters = new List<InventoryItemData>();

	[SerializeField]
	private UILabel _itemDescriptionLabel = null;

	private ItemBar _selectedBoosterBar;

	/// <summary>
	/// Filled by Init from the grid's children; this class only reuses these bars, and the i-th one
	/// shows _boosters[i].
	/// </summary>
	private List<ItemBar> _boosterBars = new List<ItemBar>();

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Feeds IdleUpdate a new FighterData with health 150, energy 0 and time 25 left, so the energy
	/// booster is skipped (only positive times are listed) and health and time take the first two
	/// bars.
	/// </summary>
	private void FakeRemoveBar()
	{
		FighterData fd = new FighterData();

		fd.HealthBoosterTimeLeft = 150;
		fd.EnergyBoosterTimeLeft = 0;
		fd.TimeBoosterTimeLeft = 25;

		IdleUpdate(fd);
	}

	

	/// <summary>
	/// Full refresh for the selected fighter: registers this view on the Gina instance, rebuilds
	/// list and bars, then always clears the selection, resetting its bar's tween and hiding the
	/// description label.
	/// </summary>
	public override void UpdateView()
	{
		_gina.actualView = this;

		PrepareBoosterList(_gina.selectedFighter);

		PrepareBoosterBars();

		if (selectedBoosterBar != null)
		{
			selectedBoosterBar.ResetTween();
		}
		selectedBoosterBar = null;
	}

	public void Init()
	{
		_gina = Gina.Instance;

		// Clearing first keeps a repeated Init from listing the same bars twice.
		_boosterBars.Clear();

		for (int i = 0; i < _myGrid.transform.childCount; ++i)
		{
			Transform t = _myGrid.transform.GetChild(i);

			ItemBar barTmp = t.GetComponent<ItemBar>();

			if (barTmp != null)
			{
				_boosterBars.Add(barTmp);

				barTmp.SetSelectionClick(new EventDelegate(OnItemBarClick));
			}
		}
	}

	/// <summary>
	/// Deselects the previous bar only when a different one is clicked, so clicking the selected
	/// bar just reselects it; assigning through the property also shows the description label.
	/// </summary>
	public void OnItemBarClick()
	{
		ItemBar barTmp = UIButton.current.gameObject.GetComponent<ItemBar>();

		
		if (_selectedBoosterBar != null && barTmp != _selectedBoosterBar)
		{
			_selectedBoosterBar.Select(false);
		}

		barTmp.Select(true);
		selectedBoosterBar = barTmp;

		SetBoosterDescription(barTmp.item);
	}

	/// <summary>
	/// Adds one entry per effect with positive time left, in the fixed order health, energy, time,
	/// temporary energy, temporary time, so at most five; health 150, energy 0, time 25 gives two
	/// entries.
	/// </summary>
	private void PrepareBoosterList(FighterData fighter)
	{
		_boosters.Clear();

		if (fighter.HealthBoosterTimeLeft > 0)
		{
			BoosterInventoryItemData healthRegenerationItem = new BoosterInventoryItemData();

			healthRegenerationItem.Name = Localization.Get("Met_Text_Health_Regeneration");
			healthRegenerationItem.HealthBoostStrength = boosterStrength;
			healthRegenerationItem.TimeLeft = fighter.HealthBoosterTimeLeft;

			_boosters.Add(healthRegenerationItem);
		}

		if (fighter.EnergyBoosterTimeLeft > 0)
		{
			BoosterInventoryItemData energyRegenerationItem = new BoosterInventoryItemData();

			energyRegenerationItem.Name = Localization.Get("Met_Text_Energy_Regeneration");
			energyRegenerationItem.EnergyBoostStrength = boosterStrength;
			energyRegenerationItem.TimeLeft = fighter.EnergyBoosterTimeLeft;

			_boosters.Add(energyRegenerationItem);
		}

		if (fighter.TimeBoosterTimeLeft > 0)
		{
			BoosterInventoryItemData timeRegenerationItem = new BoosterInventoryItemData();

			timeRegenerationItem.Name = Localization.Get("Met_Text_Time_Regeneration");
			timeRegenerationItem.TimeBoostStrength = boosterStrength;
			timeRegenerationItem.TimeLeft = fighter.TimeBoosterTimeLeft;

			_boosters.Add(timeRegenerationItem);
		}

		if (fighter.TempEnergyTimeLeft > 0)
		{
			LeagueItemInventoryItemData tempEnergyItem = new LeagueItemInventoryItemData();

			tempEnergyItem.Name = Localization.Get("Met_Text_Temp_Energy_Increase");
			tempEnergyItem.TimeLeft = fighter.TempEnergyTimeLeft;
			tempEnergyItem.TempEnergy = 1;

			_boosters.Add(tempEnergyItem);
		}

		if (fighter.TempTimeTimeLeft > 0)
		{
			LeagueItemInventoryItemData tempTimeItem = new LeagueItemInventoryItemData();

			tempTimeItem.Name = Localization.Get("Met_Text_Temp_Time_Increase");
			tempTimeItem.TimeLeft = fighter.TempTimeTimeLeft;
			tempTimeItem.TempTime = 1;

			_boosters.Add(tempTimeItem);
		}

		

		//Whe have selected item, so must check if it didn't time out and disappeared
		if (selectedBoosterBar != null)
		{
			InventoryItemData inventoryItemData = selectedBoosterBar.item;

			bool stillExists = false;

			// Entries are matched by localized Name, because each rebuild creates new item
			// objects.
			for (int i = 0; i < _boosters.Count; ++i)
			{
				if (_boosters[i].Name == inventoryItemData.Name)
				{
					stillExists = true;
					break;
				}
			}

			if (!stillExists)
			{
				// The tween is reset while the bar is still reachable; clearing through the
				// property then hides the description label.
				selectedBoosterBar.ResetTween();
				selectedBoosterBar = null;
			}
		}
	}

	/// <summary>
	/// Needs at least as many bars as boosters, since _boosterBars is indexed by each booster's
	/// position; leftover bars are deactivated before the grid re-anchors its children.
	/// </summary>
	private void PrepareBoosterBars()
	{
		if (_boosters.Count > _boosterBars.Count)
		{
		}
		for (int i = 0; i < _boosters.Count; ++i)
		{
			NGUITools.SetActive(_boosterBars[i].gameObject, true);
			_boosterBars[i].SetBoosterData(_boosters[i]);
		}

		for (int i = _boosters.Count; i < _boosterBars.Count; ++i)
		{
			NGUITools.SetActive(_boosterBars[i].gameObject, false);
		}
		_myGrid.AnchorVerticallyAllChildren();
	}

	/// <summary>
	/// Reorders the given list in place by TimeLeft, largest first (25, 150 becomes 150, 25); each
	/// entry must be a BoosterInventoryItemData, as the explicit cast throws otherwise.
	/// </summary>
	private void SortByTimeLeft(List<InventoryItemData> boosters)
	{
		List<BoosterInventoryItemData> castedList = new List<BoosterInventoryItemData>();

		foreach (InventoryItemData data in boosters)
		{
			castedList.Add((BoosterInventoryItemData)data);
		}
		
		// Sort by TimeLeft (descending)
		castedList = castedList.OrderByDescending(x => x.TimeLeft).ToList();

		boosters.Clear();

		foreach (InventoryItemData data in castedList)
		{

			boosters.Add(data);
		}
	}

	public void OnBoosterBarClick()
	{
		ItemBar barTmp = UIButton.current.gameObject.GetComponent<ItemBar>();
		if(_selectedBoosterBar != null && barTmp != _selectedBoosterBar)
		{
			_selectedBoosterBar.Select(false);
		}
		barTmp.Select(true);
		selectedBoosterBar = barTmp;
		SetBoosterDescription(barTmp.item);
	}
	/// <summary>
	/// A regeneration booster gets one description per nonzero strength, joined in health, energy,
	/// time order; a league item gets its temporary effect text plus time left; any other type, or
	/// null, leaves the label empty.
	/// </summary>
	private void SetBoosterDescription(InventoryItemData inventoryItemData)
	{
		string descriptionString = string.Empty;
		if(inventoryItemData is BoosterInventoryItemData)
		{
			BoosterInventoryItemData booster = (BoosterInventoryItemData)inventoryItemData;
			int numberOfBoosters = 0;
			if(booster.HealthBoostStrength != 0)
			{
				descriptionString += Localization.Get("Met_Text_Health_Regeneration_Description");
				++numberOfBoosters;
			}
			if(booster.EnergyBoostStrength != 0)
			{
				descriptionString += Localization.Get("Met_Text_Energy_Regeneration_Description");
				++numberOfBoosters;

			}
			if(booster.TimeBoostStrength != 0)
			{
				descriptionString += Localization.Get("Met_Text_Time_Regeneration_Description");
				++numberOfBoosters;

			}
		}

		//if booster is a LeagueItemInventyItemData
		//this item perfectely mirrors the information os BoosterInventoryItem, but gives us an opportunity
		//to make custom description strings like the one we have here...
		if(inventoryItemData is LeagueItemInventoryItemData)
		{
			LeagueItemInventoryItemData newBooster = (LeagueItemInventoryItemData)inventoryItemData;

			if(newBooster.TempEnergy != 0)
			{
				descriptionString +=Localization.Get("Met_Text_Temp_Energy_Increase");
			}

			if(newBooster.TempTime != 0)
			{
				descriptionString +=Localization.Get("Met_Text_Temp_Time_Increase");
			}
			//custom code for time format IF TimeLeft is less then hour, we calculate and show it in minures
			if(newBooster.TimeLeft < 3600)
			{
				// TimeLeft 1800 shows 30 minutes; from 3600 on it switches to hours, so 7200 shows
				// 2.
				descriptionString += ": " + newBooster.TimeLeft/60 + " " + Localization.Get("MET_TEXT_MINUTES_LEFT");
			}else
			{
				descriptionString += ": " + newBooster.TimeLeft/3600 + " " + Localization.Get("MET_TEXT_HOURS_LEFT");
			}
		}

		_itemDescriptionLabel.text = descriptionString;
		
	}

	//helpers

	public ItemBar selectedBoosterBar
	{
		get { return _selectedBoosterBar; }
		// Every selection change goes through this setter, so the description label is visible
		// exactly when a bar is selected.
		set
		{
			_selectedBoosterBar = value;		
			_itemDescriptionLabel.gameObject.SetActive(_selectedBoosterBar == null ? false : true);
		}
	}

	/// <summary>
	/// Unlike UpdateView, keeps the current selection while its item still appears and leaves the
	/// Gina instance's actualView alone.
	/// </summary>
	public void IdleUpdate(FighterData fighter)
	{
		PrepareBoosterList(fighter);

		CheckIfBarDissapear();

		PrepareBoosterBars();


	}

	private void CheckIfBarDissapear()
	{
	}
}
