/*
 * Runs one tutorial step shown through the first UIPanel among this object's children. Init shows
 * the listed objects, moves chosen widgets under the tutorial panel and raises chosen panel
 * depths. Close or PrepareToDisable undo those changes, grant an optional cash reward and record
 * the tutorial name, and Close then runs NextStepAction. Clicks on finishing buttons and drags on
 * finishing scroll views call Close. The flags _initialized, _alreadyPlayed and _closed gate each
 * phase, so the closing work runs once per play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

[Serializable]
public class TutorialStep : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Filled together with _cm and _ms in OnAddCashHandler when the first reward response arrives.
    /// </summary>
    private Gina _gina; 
    private ConnectionManager _cm;
    private MainScene _ms;
    [System.Serializable]
    public enum Currency { PP = 1, CC = 2 };
    //Rewards
    [Tooltip("Set this value to inform server about completed tutorial")]
    [SerializeField]
    public Tutorial.Tutorials _TutorialName;
    /// <summary>
    /// Granted on closing only when _amount is above zero; _currency picks which AddCashRequest
    /// argument carries the amount.
    /// </summary>
    [SerializeField]
    [Tooltip("Set amount to give player reward after finishing this step")]
    protected Reward _reward = null;
    /// <summary>
    /// Set true by SkipTutorial and SkipAndCloseTutorial and reset to false in Awake.
    /// </summary>
    [HideInInspector]
    public bool _skiped=false;
    [System.Serializable]
    public class Reward
    {
        [SerializeField]
        public int _amount;
        public Currency _currency;
    }
    //GameObjects
    [Header("Object Lists")]
    public List<GameObject> objectsToDisplay;
    public List<GameObject> objectsToHide;
    /// <summary>
    /// Init moves these under the tutorial panel; entry i is paired with oldParents[i] when parents
    /// are restored.
    /// </summary>
    public List<Transform> objectsToReparent;
    /// <summary>
    /// Init raises each panel's depth by the tutorial panel's depth and closing lowers it by the
    /// same amount; with a tutorial depth of 10, depth 3 becomes 13 and then 3 again.
    /// </summary>
    public List<UIPanel> panelsToChangeDepth;
    [Tooltip("Set this if you want to change depth of \"panelsToChangeDepth\" parents")]
    public bool changeParentDepthAlso = false;
    /// <summary>
    /// Init clears this list and refills it with each reparented transform's original parent, in
    /// the same order as objectsToReparent.
    /// </summary>
    public List<Transform> oldParents;
    //Label
    [Header("Set Tutorial Label (Optional)")]
    public UILabel tutorialLabel;
    //Ending
    [Header("Step Finishing Objects")]
    public List<UIButton> buttonsToFinish;
    public List<UIScrollView> scrollsToFinish;
    public GameObject scrollListToFinish;
    /// <summary>
    /// Filled again with the buttons under scrollListToFinish whenever InitEndingActions or Init
    /// runs.
    /// </summary>
    private UIButton[] scrollListButtons;
    //Animations
    [Header("Fade In/Out Variables ")]   
    public bool FadeInOut;
    /// <summary>
    /// When not assigned, the first UIPanel among the children is used, inactive ones included.
    /// </summary>
    protected Transform _tutorialPanel = null;
    public float fadeInDuration = 1.0f;
    public float fadeOutDuration = 0.5f;
    [Header("Actions executed after Finishing")]
    [SerializeField]
    public List<NextTutorialAction> NextStepAction;

    /// <summary>
    /// True from a completed close until the next PlayTutorial or PlayTutorialOnce, so the closing
    /// work cannot run twice.
    /// </summary>
    protected bool _closed = false;
    /// <summary>
    /// Keeps Init from applying the reparenting and depth shifts again until closing clears it.
    /// </summary>
    protected bool _initialized = false;
    /// <summary>
    /// Starts true, so Close does nothing before a play. Init sets it false and closing sets it
    /// true again.
    /// </summary>
    protected bool _alreadyPlayed = true;

    #endregion

    #region methods

    private void Awake()
    {
        // Awake hides the panel at once, so the step stays invisible until it is played.
        if (_tutorialPanel == null)
        {
            // The object needs at least one UIPanel child; with none, indexing the empty array
            // throws.
            _tutorialPanel = GetComponentsInChildren<UIPanel>(true)[0].transform;
        }

        NGUITools.SetActive(_tutorialPanel.gameObject, false);

        InitEndingActions();
        _skiped = false;

        CheckAndSetLabelKey();
    }

    protected void OnEnable ()
    {
        InitEndingActions();
    }

    /// <summary>
    /// Hooks Close onto every finishing trigger. Awake, OnEnable and PlayTutorial all call this, so
    /// each hook is checked or removed first to keep Close from being added twice.
    /// </summary>
    private void InitEndingActions()
    {
        EventDelegate delegateClose = new EventDelegate(this.Close);

        if (buttonsToFinish.Count > 0)
        {
            foreach (UIButton button in buttonsToFinish)
            {
                // Close is inserted at index 0 so it runs before the button's other click
                // handlers.
                if (!button.onClick.Contains(delegateClose))
                    button.onClick.Insert(0, delegateClose); ;
            }
        }

        if (scrollsToFinish.Count > 0)
        {
            foreach (UIScrollView scrollView in scrollsToFinish)
            {
                // Removing before adding leaves one Close subscription however often this runs.
                scrollView.onDragStarted -= this.Close; scrollView.onDragStarted += this.Close;
            }
        }

        if (scrollListToFinish != null)
        {
            scrollListButtons = scrollListToFinish.GetComponentsInChildren<UIButton>();
            foreach (UIButton button in scrollListButtons)
            {
                if (!button.onClick.Contains(delegateClose))
                    button.onClick.Insert(0, delegateClose);
            }
        }
    }

    public void OnDisable()
    {
    }

    /// <summary>
    /// Does the same closing work as Close but skips NextStepAction and the panel fade. Then,
    /// whether or not the step was open, it hides the panel and every child of sibling objects
    /// tagged "TutorialElements".
    /// </summary>
    public void PrepareToDisable()
    {
        if (!_alreadyPlayed && !_closed)
        {
            InformMainScene(false);

            if (_reward._amount > 0)
                GiveReward();

            if (_TutorialName != Tutorial.Tutorials.None)
                Gina.Instance.tutorial.Set(_TutorialName);

            foreach (var obj in objectsToHide)
            {
                UIPanel panel = obj.gameObject.GetComponent<UIPanel>();

                if (FadeInOut && panel != null)
                {
                    // With fadeOutDuration 0.5, the object fades over 0.4 s and is deactivated
                    // after the same 0.4 s.
                    TweenAlpha.Begin(obj.gameObject, 0.8f * fadeOutDuration, 0f);
                    // A coroutine cannot start on an inactive object, so in that case the object
                    // is switched off at once.
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(this.DelayDeactivationOfObject(obj, (0.8f * fadeOutDuration)));
                    else
                        obj.gameObject.SetActive(false);
                }
                else
                    obj.gameObject.SetActive(false);
            }

            // The loop runs over oldParents, so only transforms recorded by Init are restored;
            // objectsToReparent must be at least as long.
            for (int i = 0; i < oldParents.Count; i++)
            {
                if (objectsToReparent[i] != null)
                {
                    UIWidget widget = objectsToReparent[i].GetComponent<UIWidget>();

                    if (widget != null && oldParents[i] != null)
                        Reparent(widget, oldParents[i]);
                }
            }

            foreach (var pan in panelsToChangeDepth)
            {
                pan.depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
                if (changeParentDepthAlso && pan.parent.GetComponent<UIPanel>() != null)
                    pan.parent.GetComponent<UIPanel>().depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
            }

            NGUITools.SetActive(_tutorialPanel.gameObject, false);
            _alreadyPlayed = true;

            _initialized = false;
            _closed = true;
        }

        if (_tutorialPanel.gameObject.activeSelf)
            _tutorialPanel.gameObject.SetActive(false);

        // Enumerating a Transform walks its direct children, here the siblings of this step.
        foreach (Transform tr in gameObject.transform.parent)
        {
            if (tr.tag == "TutorialElements")
            {
                foreach (Transform g in tr)
                {
                    NGUITools.SetActive(g.gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// Applies the step's scene changes once per play: it shows objects, hooks the list buttons,
    /// records parents before moving widgets under the tutorial panel, and raises depths.
    /// </summary>
    public void Init(ScreenTutorial screenTutorial = null)
    {
        if (!_initialized)
        {
            if (_tutorialPanel == null)
            {
                _tutorialPanel = GetComponentsInChildren<UIPanel>(true)[0].transform;
            }
            //ui warnings
            foreach (var obj in objectsToDisplay)
            {
                UIPanel panel = obj.gameObject.GetComponent<UIPanel>();

                if (FadeInOut && panel != null)
                {
                    // Alpha is zeroed before activation so the tween starts fully transparent and
                    // the panel does not flash visible.
                    panel.alpha = 0;
                    obj.gameObject.SetActive(true);
                    NGUITools.SetActive(obj.gameObject, true);
                    TweenAlpha.Begin(obj.gameObject, fadeInDuration, 1f);
                }
                else
                {
                    obj.gameObject.SetActive(true); NGUITools.SetActive(obj.gameObject, true);
                }
            }

            if (scrollListToFinish != null)
            {
                scrollListButtons = scrollListToFinish.GetComponentsInChildren<UIButton>();
                foreach (UIButton button in scrollListButtons)
                {
                    EventDelegate.Add(button.onClick, new EventDelegate(this.Close));
                }
            }

            // Clearing first keeps each index in oldParents aligned with objectsToReparent.
            oldParents.Clear();

            foreach (Transform tr in objectsToReparent)
            {
                oldParents.Add(tr.parent);
                UIWidget widget = tr.GetComponent<UIWidget>();

                // A transform without a UIWidget keeps its parent but still gets an oldParents
                // entry, so the indices stay aligned.
                if (widget != null)
                    Reparent(widget, _tutorialPanel);
            }
            foreach (var pan in panelsToChangeDepth)
            {
                pan.depth += _tutorialPanel.GetComponent<UIPanel>().depth;
                if (changeParentDepthAlso && pan.parent.GetComponent<UIPanel>() != null)
                    pan.parent.GetComponent<UIPanel>().depth += _tutorialPanel.GetComponent<UIPanel>().depth;
            }
            _alreadyPlayed = false;
            _initialized = true;
        }
    }

    /// <summary>
    /// When both a label and lockitLabelKey are set, the label's text is replaced by the localized
    /// value for that key.
    /// </summary>
    private void CheckAndSetLabelKey()
    {
        if (tutorialLabel != null && tutorialLabel.text != string.Empty && lockitLabelKey != string.Empty) { }

        if (lockitLabelKey != string.Empty && !Localization.Exists(lockitLabelKey)) { }
        if (tutorialLabel != null && lockitLabelKey != string.Empty)
            tutorialLabel.text = Localization.Get(lockitLabelKey);
    }

    private void CheckMainScene()
    {
        if (_ms == null)
            _ms = Gina.GetInstance().mainScene;
    }

    /// <summary>
    /// Tells the main scene whether a tutorial is playing and registers this step as the current
    /// one.
    /// </summary>
    protected void InformMainScene(bool tutorialPlaying)
    {
        CheckMainScene();

        _ms._tutorialPlaying = tutorialPlaying;
        _ms.ActualTutorial = this;
    }

    [ContextMenu("Play")]
    public virtual void PlayTutorial()
    {
        _closed = false;
        
        InformMainScene(true);

        this.Init(null);
        InitEndingActions();

        if (FadeInOut)
        {
            _tutorialPanel.GetComponent<UIPanel>().alpha = 0f;
            NGUITools.SetActive(_tutorialPanel.gameObject, true);
            TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1f);


        }
        else
            NGUITools.SetActive(_tutorialPanel.gameObject, true);


    }

    /// <summary>
    /// Does the same as PlayTutorial, but only while _alreadyPlayed is false and without calling
    /// InitEndingActions.
    /// </summary>
    public virtual void PlayTutorialOnce()
    {
        if (!_alreadyPlayed)
        {
            _closed = false;

            InformMainScene(true);
            this.Init(null);

            if (FadeInOut)
            {
                _tutorialPanel.GetComponent<UIPanel>().alpha = 0f;
                NGUITools.SetActive(_tutorialPanel.gameObject, true);
                TweenAlpha.Begin(_tutorialPanel.gameObject, fadeInDuration, 1f);

            }
            else
                NGUITools.SetActive(_tutorialPanel.gameObject, true);
        }
    }

    public void SkipTutorial()
    {
        _skiped = true;
    }

    /// <summary>
    /// Close still grants the reward and records the tutorial name after the skip flag is set.
    /// </summary>
    public void SkipAndCloseTutorial()
    {
        _skiped = true;
        this.Close();
    }

    /// <summary>
    /// Undoes Init's scene changes without fading and without touching the flags, the reward or
    /// NextStepAction.
    /// </summary>
    public void HideTutorial()
    {
        foreach (var obj in objectsToHide)
        {
            obj.gameObject.SetActive(false);
        }

        for (int i = 0; i < oldParents.Count; i++)
        {
            if (objectsToReparent[i] != null)
            {
                UIWidget widget = objectsToReparent[i].GetComponent<UIWidget>();

                if (widget != null && oldParents[i] != null)
                    Reparent(widget, oldParents[i]);
            }
        }

        foreach (var pan in panelsToChangeDepth)
        {
            pan.depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
            if (changeParentDepthAlso && pan.parent.GetComponent<UIPanel>() != null)
                pan.parent.GetComponent<UIPanel>().depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
        }
        NGUITools.SetActive(_tutorialPanel.gameObject, false);
    }

    [ContextMenu("Status raport")]
    public void Raport()
    {
    }

    [ContextMenu("Close")]
    public virtual void Close()
    {
        if (!_alreadyPlayed && !_closed)
        {
            InformMainScene(false);

            if (_reward._amount > 0)
                GiveReward();

            if (_TutorialName != Tutorial.Tutorials.None)
                Gina.Instance.tutorial.Set(_TutorialName);

            foreach (var obj in objectsToHide)
            {
                UIPanel panel = obj.gameObject.GetComponent<UIPanel>();

                if (FadeInOut && panel != null)
                {
                    TweenAlpha.Begin(obj.gameObject, 0.8f * fadeOutDuration, 0f);
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(this.DelayDeactivationOfObject(obj, (0.8f * fadeOutDuration)));
                    else
                        obj.gameObject.SetActive(false);
                }
                else
                    obj.gameObject.SetActive(false);
            }

            for (int i = 0; i < oldParents.Count; i++)
            {
                if (objectsToReparent[i] != null)
                {
                    UIWidget widget = objectsToReparent[i].GetComponent<UIWidget>();

                    if (widget != null && oldParents[i] != null)
                        Reparent(widget, oldParents[i]);
                }
            }

            foreach (var pan in panelsToChangeDepth)
            {
                pan.depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
                if (changeParentDepthAlso && pan.parent.GetComponent<UIPanel>() != null)
                    pan.parent.GetComponent<UIPanel>().depth -= _tutorialPanel.GetComponent<UIPanel>().depth;
            }

            // The fade needs an active object to run its coroutine; otherwise the panel hides and
            // the actions run immediately.
            if (FadeInOut && gameObject.activeInHierarchy)
            {
                TweenAlpha.Begin(_tutorialPanel.gameObject, fadeOutDuration, 0f);
                // The extra 0.05 s lets the tween finish before deactivation, for example 0.55 s
                // when fadeOutDuration is 0.5.
                StartCoroutine(this.DelayDeactivationAndNextActionExecute(_tutorialPanel.gameObject, fadeOutDuration + 0.05f));
            }
            else
            {
                NGUITools.SetActive(_tutorialPanel.gameObject, false);
                foreach (var nsa in NextStepAction)
                {
                    if (nsa.target != null)
                        nsa.Execute();
                }
            }

            // The flags are set while the fade is still running, so a second Close during the fade
            // does nothing.
            _alreadyPlayed = true;

            _initialized = false;
            _closed = true;
        }
    }

    protected IEnumerator DelayDeactivationOfObject(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        NGUITools.SetActive(go, false);
    }

    protected IEnumerator DelayDeactivationAndNextActionExecute(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        NGUITools.SetActive(go, false);
        foreach (var nsa in NextStepAction)
        {
            if (nsa.target != null)
                nsa.Execute();
        }
    }

    /// <summary>
    /// Sends an AddCashRequest carrying the amount in the first argument for CC and in the second
    /// for PP; 50 CC sends (50, 0). OnAddCashHandler handles the response.
    /// </summary>
    public void GiveReward()
    {
        if (_cm == null)
        {
            _cm = ConnectionManager.GetInstance();
        }

        if (_reward._currency == Currency.CC)
        {
            _cm.RequestAction(new AddCashRequest(_reward._amount, 0), OnAddCashHandler);
        }
        else if (_reward._currency == Currency.PP)
        {
            _cm.RequestAction(new AddCashRequest(0, _reward._amount), OnAddCashHandler);
        }
    }

    /// <summary>
    /// On success, the same amount is added locally to the logged player's BaseCash for CC or
    /// PremiumCash for PP. On failure, the response message is shown in an error screen.
    /// </summary>
    private void OnAddCashHandler(ActionRequest action, RequestResponse response)
    {
        // Only _gina is checked, but all three cached references are refreshed together.
        if (_gina == null) {
            _gina = Gina.GetInstance();
            _cm = ConnectionManager.GetInstance();
            _ms = _gina.mainScene;
        }

        if (response.IsOK)
        {
            if (_gina.loggedPlayer != null)
            {
                if (_reward._currency == Currency.CC)
                {
                    _gina.loggedPlayer.BaseCash = _gina.loggedPlayer.BaseCash + _reward._amount;
                }
                else if (_reward._currency == Currency.PP)
                {
                    _gina.loggedPlayer.PremiumCash = _gina.loggedPlayer.PremiumCash + _reward._amount;
                }
            }
        }
        else
        {
            _ms.ShowErrorMessage("Cannot buy item:\n" + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
        }
    }
    //--------------------------------------------
    public void ResetStep()
    {
        _alreadyPlayed = false;
    }

    /// <summary>
    /// After moving the widget, NGUI is told about the new parent so the widget's panel and anchors
    /// are recalculated.
    /// </summary>
    protected void Reparent(UIWidget widget, Transform newParent)
    {
        widget.transform.parent = newParent;

        NGUITools.MarkParentAsChanged(widget.gameObject);
        widget.ParentHasChanged();
        widget.ResetAndUpdateAnchors();
    }

    public void SetAlreadyPlayed(bool alreadyPlayed)
    {
        _alreadyPlayed = alreadyPlayed;
    }

    public bool GetAlreadyPlayer()
    {
       return _alreadyPlayed;
    }

    [ContextMenu("Reset")]
    protected void ResetReward()
    {
        _reward = null;
    }

    #endregion

    public Transform GetTutorialPanel()
    {
        return _tutorialPanel;
    }

    [System.Serializable]
    public class Action : NextTutorialAction
    {
     
    }
    /// <summary>
    /// Localization key for tutorialLabel; an empty key leaves the label text as set in the scene.
    /// </summary>
    [SerializeField]
    private string lockitLabelKey = string.Empty;
}
