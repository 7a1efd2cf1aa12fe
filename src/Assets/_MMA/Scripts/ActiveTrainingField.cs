/*
 * Drives one training slot in the UI. It shows a training icon, a row of intensification pip
 * sprites and the SlotData behind them. Setting an icon raises FieldFilled or FieldReset, and
 * dropping the same icon again raises the slot's intensification by one.
 * ActiveTrainingFieldTutorialStep subscribes its Close to those two events, so filling or clearing
 * the watched field ends the tutorial step. Icon resizing runs at the end of the frame through a
 * coroutine, which restores the widget and icon to the positions cached in Awake.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Entities.Data;
using System;
using com.gardedex.mma.shared.data;

public class ActiveTrainingField : MonoBehaviour 
{
	[SerializeField] private UISprite _icon;
    [SerializeField] private UIWidget _widget;
    [SerializeField] private int _iconSize;
    [SerializeField] private TrainingDragDrop _dragDrop;
    [SerializeField] private UISprite[]_intensification;
	/// <summary>
	/// Number of intensification levels. Stored values stay below it, so the default of 3 allows 0,
	/// 1 and 2, with -1 used for an empty slot.
	/// </summary>
	private int _maxIntensification = 3;

	private SlotData _slot = new SlotData();
	public SlotData slot
	{
		get { return _slot; }
		set
		{
			_slot = value;
			// Clamps the incoming level to the highest allowed one, e.g. 5 with a maximum of 3
			// becomes 2. The assigned SlotData object itself is modified.
			if (_slot.Intensification > _maxIntensification - 1)
			{
				_slot.Intensification = _maxIntensification - 1;
			}
		}
	}
    /// <summary>
    /// World and local positions of the widget and icon captured in Awake; ResetContainerPosition
    /// writes them back.
    /// </summary>
    private Vector3 _position; //position
    private Vector3 _localPosition; //localPosition
    private Vector3 _iconPosition; //position
    private Vector3 _iconLocalPosition; //localPosition

    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check even when
    /// nobody has subscribed.
    /// </summary>
    public event System.Action FieldFilled = () => { };
    public event System.Action FieldReset = () => { };
    public static float iconSize;
    public bool isEnabled { get; set; }
	public TrainingData trainingData { get; set; }
    void Awake()
    {
        _position = _widget.transform.position;
        _iconPosition = _icon.transform.position;

        _localPosition = _widget.transform.localPosition;
        _iconLocalPosition = _icon.transform.localPosition;
        _dragDrop.enabled = false;
        // A slot with neither a combo id nor a training id counts as empty and gets level -1,
        // which leaves every pip unlit.
        if (_slot.TrainingComboId == 0 && _slot.TrainingId == 0)
        {
            _slot.Intensification = -1;
        }
    }

    void Update()
    {
    }
    
    public void ResetContainerPosition()
    {
        _widget.transform.position = _position;
        _widget.transform.localPosition = _localPosition;
        _icon.transform.position = _iconPosition;
        _icon.transform.localPosition = _iconLocalPosition;
        // Disabling any SpringPosition stops it from pulling the icon away from the restored
        // position.
        SpringPosition springPosition = _icon.GetComponent<SpringPosition>();
        if (springPosition != null)
        {
            springPosition.enabled = false;
        }
    }

    public void SetTrainingIcon(UISprite icon)
    {
        if (icon != null)
        {
            // A different sprite, or a hidden icon, starts the slot at level 0. Otherwise the same
            // training was dropped again and the level goes up.
            if (_icon.spriteName != icon.spriteName || _icon.enabled == false)
            {
                _icon.enabled = true;
                _icon.atlas = icon.atlas;
                _icon.spriteName = icon.spriteName;
                // Coroutines cannot be started on an inactive object, so the resize is skipped
                // then.
                if (gameObject.activeInHierarchy)
                    StartCoroutine(DelayedResizeIcon());
				SetIntensification(0);
            }
			else if (_icon.spriteName == icon.spriteName)
			{
				var intensification = slot.Intensification + 1;
				// Above the maximum the current level is kept. With a maximum of 3, a slot at 2
				// asks for 3, which is not above 3, so SetIntensification(3) runs: it neither
				// stores 3 nor plays a sound, but it lights every pip with index up to 3.
				if(intensification > _maxIntensification)
				{
					intensification = slot.Intensification; 
				}
				SetIntensification(intensification);
			}

            FieldFilled();
     
        }
        else
        {
            // A null sprite clears the field. FieldReset fires, the icon hides and the level drops
            // to -1, and FieldFilled fires as well on this path.
            FieldReset();
            _icon.enabled = false;
			SetIntensification(-1);

			FieldFilled();
        }
    }

    public void SetTrainingIcon(string iconName)
    {

        // Unlike the sprite overload, this one leaves the level unchanged when an icon is set and
        // raises only FieldReset when cleared.
        if (iconName != null)
        {
            // A name missing from the icon's atlas falls back to Gina.GetTrainingSpriteName(33)
            // tinted red, while a found name is tinted white.
            if (_icon.atlas.GetSprite(iconName) != null)
            {
                if (_icon.spriteName != iconName || _icon.enabled == false)
                {
                    _icon.spriteName = iconName;
                    _icon.color = Color.white;
                    _icon.enabled = true;
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(DelayedResizeIcon());
                }
                FieldFilled();
            }
            else
            {
                _icon.spriteName = Gina.GetTrainingSpriteName(33);
                _icon.color = Color.red;
                _icon.enabled = true;
                if (gameObject.activeInHierarchy)
                    StartCoroutine(DelayedResizeIcon());
                FieldFilled();
            }
        }
        else
        {
            FieldReset();
            _icon.enabled = false;
			SetIntensification(-1);
        }
    }
	public void SetIntensification(int intensification, bool playSound = true)
	{
		// With no pip sprites assigned the call does nothing, not even storing the level.
		if(_intensification.Length > 0)
		{	
			// Only values below the maximum are stored and can play a sound. Levels 1 and 2 each
			// have their own sound, while 0 and -1 are silent.
			if(intensification < _maxIntensification)
			{
				slot.Intensification = intensification;
				if(playSound)
				{
					switch(intensification)
					{
						case 1:
						{
                            Gina.Instance.soundManager.Play(SoundsList.Sounds.INTENSIFICATION_01);
							break;
						}
						case 2:
						{
                            Gina.Instance.soundManager.Play(SoundsList.Sounds.INTENSIFICATION_02);
							break;
						}
					}
				}
			}
			// Pips up to and including the given index light: 0 lights the first pip, 2 the first
			// three, and -1 none.
			for(int i = 0;i < _intensification.Length; i++)
			{
				if(i <= intensification)
                {
                    _intensification[i].enabled = true;
                }
				else
				{
                  	_intensification[i].enabled = false;
				}
			}
		}
	}
	public void SetMaxIntensification(int maxIntensification)
	{
		// Shows the parent of each pip below the new maximum and hides the rest. The stored level
		// is not reclamped.
		_maxIntensification = maxIntensification;
		for(int i = 0; i < _intensification.Length;i++)
		{
			if(i < _maxIntensification)
			{
				NGUITools.SetActive(_intensification[i].transform.parent.gameObject,true);
			}
			else
			{
				NGUITools.SetActive(_intensification[i].transform.parent.gameObject,false);
			}
		}
	}
	
	public UISprite GetIcon()
	{
		return _icon;
	}

    IEnumerator DelayedResizeIcon()
    {
        yield return new WaitForEndOfFrame();
        // The icon stays transparent while it is resized and repositioned.
        _icon.alpha = 0f;
        ResizeIcon();
        _icon.alpha = 1f;
    }

    void ResizeIcon()
    {
        if (_icon.atlas.GetSprite(_icon.spriteName) != null)
        {
            _icon.aspectRatio = 1f;
        }
        ResetContainerPosition();
    }

    public void SetActiveDragDrop(bool active)
    {
        _dragDrop.enabled = active;
    }

    internal string GetTrainingId()
    {
        // The id is the sprite name with LocalizationManager.trainingIconNamePrefix removed, e.g.
        // that prefix followed by 12 yields "12".
        return _icon.spriteName.Replace(LocalizationManager.trainingIconNamePrefix, string.Empty);
    }

    internal void LockInput(bool active)
    {
        // Passing true enables the widget, the collider and isEnabled; false disables all three.
        _widget.enabled = active;
        GetComponent<Collider>().enabled = active;
		isEnabled = active;
    }

	internal int GetIntensification()
	{
		return slot.Intensification;
	}

	internal void SetTrainingSlot(SlotData slot)
	{
		// SetTrainingIcon may raise FieldFilled or FieldReset. SetIntensification then writes the
		// new level into the slot still held. Only after that is the field replaced by the passed
		// slot, without going through the clamping setter.
		var icon = Gina.GetTrainingSpriteName(slot.TrainingComboId); 
		SetTrainingIcon(icon);
		SetIntensification(slot.Intensification);
		this._slot = slot;
	}

    public void SetIconColor(Color color)
    {
        _icon.color = color;
    }
}

/// <summary>
/// Tutorial step that closes when the linked training field is filled or cleared, as chosen by
/// _SetTraining and _ResetTraining. It blocks removal on the listed drag-drop items while it is
/// shown.
/// </summary>
class ActiveTrainingFieldTutorialStep : TutorialStep
{
    [Header("Training Field Variables")]
    public bool _SetTraining;
    public bool _ResetTraining;
    public ActiveTrainingField _TrainingField;
    [SerializeField] TrainingDragDrop[] _removeBlockDD;

    [ContextMenu("Play")]    
    public override void PlayTutorial()
    {
        _closed = false;
        InformMainScene(true);
        Init();
        for (int i = 0; i < _removeBlockDD.Length;i++ )
        {
            _removeBlockDD[i].RemoveEnabled(false);
        }

        if (FadeInOut)
        {
            _tutorialPanel.GetComponent<UIPanel>().alpha = 0f;
            NGUITools.SetActive(_tutorialPanel.gameObject, true);
            TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1f);
        }
        else
        {
            NGUITools.SetActive(_tutorialPanel.gameObject, true);
        }

        if (_TrainingField != null)
        {
            if (_SetTraining)
            {
                // Unsubscribing first keeps Close from being attached twice when the step is
                // played again.
                _TrainingField.FieldFilled -= Close; _TrainingField.FieldFilled += Close;
            }
            if (_ResetTraining)
            {
                _TrainingField.FieldReset -= Close; _TrainingField.FieldReset += Close;
            }
        }
    }
    /// <summary>
    /// Like PlayTutorial, but it runs only until the step has been closed once. It looks up its
    /// panel when none is assigned and leaves drag-drop removal as it is.
    /// </summary>
    public override void PlayTutorialOnce()
    { 
        if (!_alreadyPlayed)
        {
            _closed = false;
            InformMainScene(true);
            if (_tutorialPanel == null)
                _tutorialPanel = GetComponentsInChildren<UIPanel>(true)[0].transform;
            Init();
            if (FadeInOut)
            {
                _tutorialPanel.GetComponent<UIPanel>().alpha = 0f;
                NGUITools.SetActive(_tutorialPanel.gameObject, true);
                TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1f);
            }
            else
            {
                NGUITools.SetActive(_tutorialPanel.gameObject, true);
            }

            if (_TrainingField != null)
            {
                if (_SetTraining)
                {
                    _TrainingField.FieldFilled -= Close; _TrainingField.FieldFilled += Close;
                }
                if (_ResetTraining)
                {
                    _TrainingField.FieldReset -= Close; _TrainingField.FieldReset += Close;
                }
            }
        }
    }

    public override void Close()
    {
        // Handlers are removed before the guard, so even a repeated Close detaches from both field
        // events.
        if (_TrainingField != null)
        {
            _TrainingField.FieldFilled -= Close;
            _TrainingField.FieldReset -= Close;
        }
        // The rest runs once, because _alreadyPlayed and _closed are both set at the end.
        if (!_alreadyPlayed && !_closed)
        {
            InformMainScene(false);
            if (_removeBlockDD != null)
            {
                for (int i = 0; i < _removeBlockDD.Length; i++)
                {
                    _removeBlockDD[i].RemoveEnabled(true);
                }
            }
            // A reward is given only when its amount is positive, and a tutorial name other than
            // None is passed to Gina.Instance.tutorial.Set.
            if (_reward._amount > 0)
                GiveReward();
            if (_TutorialName != Tutorial.Tutorials.None)
            {
                Gina.Instance.tutorial.Set(_TutorialName);
            }

            foreach (var o in objectsToHide)
            {
                UIPanel p = o.gameObject.GetComponent<UIPanel>();
                // Objects with a UIPanel fade over 80 percent of the fade-out time and are
                // deactivated after it. Without fading, or without a panel, they are deactivated
                // at once.
                if (FadeInOut && p != null)
                {
                    TweenAlpha.Begin(o.gameObject, 0.8f*fadeOutDuration, 0f);
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(DelayDeactivationOfObject(o, 0.8f*fadeOutDuration));
                    else
                        o.gameObject.SetActive(false);
                }
                else
                {
                    o.gameObject.SetActive(false);
                }
            }
            // Each widget moved for the tutorial goes back to the parent recorded at the same
            // index in oldParents.
            for (int i = 0; i < oldParents.Count; i++)
            {
                if (objectsToReparent[i] != null)
                {
                    UIWidget w = objectsToReparent[i].GetComponent<UIWidget>();
                    if (w != null)
                    {
                        if (oldParents[i] != null)
                        {
                            Reparent(w, oldParents[i]);
                        }
                    }
                }
            }
            foreach (var p in panelsToChangeDepth)
            {
                // Panel depths raised for the tutorial are lowered again by the tutorial panel's
                // depth. The parent panel's depth is lowered too when changeParentDepthAlso is
                // set.
                p.depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
                if (changeParentDepthAlso && p.parent.GetComponent<UIPanel>() != null)
                {
                    p.parent.GetComponent<UIPanel>().depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
                }
            }
            if (FadeInOut)
            {
                TweenAlpha.Begin(_tutorialPanel.gameObject, fadeOutDuration, 0f);
                // If this object is inactive the panel is only faded, since no coroutine can be
                // started to deactivate it.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(DelayDeactivationAndNextActionExecute(_tutorialPanel.gameObject, fadeOutDuration+0.05f));
                }
            }
            else
            {
                NGUITools.SetActive(_tutorialPanel.gameObject, false);
                _alreadyPlayed = true;

                // Without fading, the panel closes at once and each next-step action that has a
                // target runs right away.
                foreach (var a in NextStepAction)
                {
                    if (a.target != null)
                    {
                        a.Execute();
                    }

                }
                _initialized = false;

            }
            _alreadyPlayed = true;
            _initialized = false;
            _closed = true;
        }
    }

    
}
