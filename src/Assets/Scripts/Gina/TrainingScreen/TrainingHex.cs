/*
 * Shows one training as a hex with an icon, time and energy costs, a click button and a drag item.
 * Init fills the visuals from a TrainingData. When the atlas lacks the training's sprite, it falls
 * back to a fixed sprite tinted red. ResizeIcon fits the icon to the hex height, and the resize is
 * repeated at the end of the frame each time the hex is enabled.
 */
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.data;

public class TrainingHex : MonoBehaviour 
{
	[SerializeField]
	private UISprite _trainingIcon;
	[SerializeField]
	private UILabel _timeLabel;
	[SerializeField]
	private UILabel _energyLabel;
	[SerializeField]
	private UIButton _button;
	[SerializeField]
	private TrainingDragDrop _trainingDragDrop;		
	
	[SerializeField]
	private int visibleTrainingId;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
		
	public static float iconSize { get; set; }
	public TrainingData training { get; set; }
	public UIButton Button
	{
		get { return _button; }
	}
	public void Init(TrainingData trainingData, MonoBehaviour target, string methodName)
	{
		Init (trainingData);
		
		EventDelegate ed = new EventDelegate();
		ed.Set(target, methodName);
		// The delegate's first parameter is bound to this hex's training property, so the target
		// method receives the TrainingData on click. methodName must name a method with at least
		// one parameter.
		ed.parameters[0].obj = this;
		ed.parameters[0].field = "training";
		EventDelegate.Add(_button.onClick, ed);
	}
	
	
	public void Init(TrainingData trainingData)
	{
		_trainingIcon.spriteName = Gina.GetTrainingSpriteName(trainingData.TrainingComboId);
		if (_trainingIcon.atlas.GetSprite(_trainingIcon.spriteName) == null)
		{
			_trainingIcon.spriteName = Gina.GetTrainingSpriteName(33);
			_trainingIcon.color = Color.red;
		}
		else
		{
			_trainingIcon.color = Color.white;
		}
		
		// The GameObject takes the training name, and the icon object takes the training id as its
		// name.
		name = trainingData.Name;
		_trainingIcon.name = trainingData.TrainingId.ToString();
		// Costs are truncated to whole numbers; for example, 2.9 shows as 2.
		_timeLabel.text = ((int)trainingData.TimeCost).ToString() ;
		_energyLabel.text = ((int)trainingData.EnergyCost).ToString() ;
		training = trainingData;
		ResizeIcon();
	}
	
	/// <summary>
	/// Editor context-menu action that shows the training whose id is in visibleTrainingId,
	/// building the dictionary first when it is empty. It repeats Init's steps for that training.
	/// </summary>
	[ContextMenu("MMADebugShowTrainingHex")]
	public void MMADebugShowTrainingHex()
	{
		TrainingsCollection trainings = Gina.GetInstance().GameData.Trainings;
		if(trainings.TrainingsDictCount == 0) trainings.SetDictionary();
		TrainingData tdata = trainings.GetTrainingFromDictionary(visibleTrainingId);
		_trainingIcon.spriteName = Gina.GetTrainingSpriteName(tdata.TrainingComboId);
		if (_trainingIcon.atlas.GetSprite(_trainingIcon.spriteName) == null)
		{
			_trainingIcon.spriteName = Gina.GetTrainingSpriteName(33);
			_trainingIcon.color = Color.red;
		}
		else
		{
			_trainingIcon.color = Color.white;
		}
		
		name = tdata.Name;
		_trainingIcon.name = tdata.TrainingId.ToString();
		_timeLabel.text = ((int)tdata.TimeCost).ToString() ;
		_energyLabel.text = ((int)tdata.EnergyCost).ToString() ;
		training = tdata;
		ResizeIcon();
	}
	
	
	public void SetDragRestriction(UIDragDropItem.Restriction restriction)
	{
		if (_trainingDragDrop != null)
			_trainingDragDrop.restriction = restriction;
	}
	
	void OnEnable()
	{
		StartCoroutine(LateResizeIcon());
	}
	
	public void Disable()
	{
		_trainingIcon.color = Color.gray;
		_button.isEnabled = false;
		// Greys the icon and every child sprite and turns off both clicking and dragging.
		_trainingDragDrop.enabled = false;
		
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			sprite.color = Color.gray;
		}
	}
	
	
	private IEnumerator LateResizeIcon()
	{
		yield return new WaitForEndOfFrame(); // justs to be sure
		ResizeIcon();
	}
	
	private void ResizeIcon()
	{
		// Resizing is skipped when the atlas lacks the current sprite.
		if (_trainingIcon.atlas.GetSprite(_trainingIcon.spriteName) != null) 
		{
			UIWidget uiWidget = GetComponent<UIWidget>();
			
			_trainingIcon.MakePixelPerfect();
			_trainingIcon.aspectRatio = 1;
			_trainingIcon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			// Height is the hex height divided by 1.9 and truncated, so a 100 px hex gives 52.
			// Width follows from the 1:1 aspect ratio.
			_trainingIcon.height = (int) (uiWidget.height  / 1.9f);
			_trainingIcon.leftAnchor.absolute = 0;
			_trainingIcon.rightAnchor.absolute = 0;
		}
		
	}
	
	
}
