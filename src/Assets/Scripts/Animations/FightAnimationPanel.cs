/*
 * Plays one fight hit as an animated scene and keeps both health bars in step with it. SetHitData
 * turns the attack and target texts into a prefab name. It then loads, parents and mirrors that
 * prefab, starts its animator state and hooks the prefab's hit and end events back to this panel.
 * The hit event flashes, shakes the camera, zooms the listed objects, plays a sound and moves the
 * defender's bar by the stored damage. The end event destroys the prefab, and Show fades the panel
 * while its _hide flag makes hits skip shake and sound.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;


public class FightAnimationPanel : MonoBehaviour
{ 
    [SerializeField]
    private Animator	    _animator;

    [SerializeField]
    private GameObject      _animationParent;

    /// <summary>
    /// SetTweenText and SetFightSummary use indexes 0 and 1, so at least two tweeners are needed.
    /// </summary>
    [SerializeField]
    private List<UITweener> _textTweeners;

    [SerializeField]
    private TweenAlpha     _flashTween;

    [SerializeField]
    private TweenAlpha     _redFlashTween;

    [SerializeField]
    private UILabel        _damageLabel;

    //SHAKE
    [SerializeField]
    private List<Transform> shakeResizeObjects;
    /// <summary>
    /// Shake length in seconds; the zoom grows during its first two thirds and shrinks after that.
    /// </summary>
    [SerializeField]
    private float           shakeDuration = .5f;

    [SerializeField]
    private float           shakePower = .5f;

    [SerializeField]
    private UIPanel            _panel;

    [SerializeField]
    private UISprite        _animationBackgroundSprite;

    /// <summary>
    /// FighterA's bar; SetDamageVisualization moves it when the attacker is not on the left.
    /// </summary>
    [SerializeField]
    private InfoProgressBarAnimated _playerHpAnimatedBar;

    [SerializeField]
    private InfoProgressBarAnimated _opponentHpAnimatedBar;

    /// <summary>
    /// Damage of the current hit, truncated to an int (12.7 gives 12) and applied to a bar only
    /// when the hit event fires.
    /// </summary>
    private int             _currentDamage;
    private bool            _leftAttacker;
    /// <summary>
    /// Set by GetPrefabName when the target text is empty; SetHitData then plays the shared
    /// Grappling state instead of a named one.
    /// </summary>
    private bool            _grappling;
    /// <summary>
    /// Set by Show; while true, hits still update the bars but hide particles and skip shake and
    /// sound.
    /// </summary>
    private bool            _hide;

    private FightAnimation  _fightAnimation;

    //FightSummary
    [SerializeField]
    private UILabel winnerNameLabel;

    /// <summary>
    /// Maps attack texts to a move part and target texts to a suffix, which are joined into the
    /// prefab name, e.g. left hook plus head of #2 gives LeftHookPunchHead. Target keys carry the
    /// #2 placeholder exactly as the log text has it before names are filled in.
    /// </summary>
    private Dictionary<string, string> prefabNameDictionary = new Dictionary<string, string>()
                                                                {
                                                                    { "left straight", "LeftStraightPunch" },
                                                                    { "left uppercut", "LeftUppercutPunch" },
                                                                    { "left hook", "LeftHookPunch" },
                                                                    { "right straight", "RightStraightPunch" },
                                                                    { "right uppercut", "RightUppercutPunch" },
                                                                    { "right hook", "RightHookPunch" },
                                                                    { "left kick", "LeftStraightKick" },
                                                                    { "left knee", "LeftFlyingKnee" },
                                                                    { "left flying knee", "LeftFlyingKnee" },
                                                                    { "right kick", "RightStraightKick" },
                                                                    { "right knee", "RightFlyingKnee" },
                                                                    { "right flying knee", "RightFlyingKnee" },

                                                                    { "an americana", "GrapplingAmericana" },
                                                                    { "an arm bar", "GrapplingArmBar" },
                                                                    { "a double leg takedown", "GrapplingDoubleLeg" },
                                                                    { "a single leg takedown", "GrapplingDoubleLeg" },
                                                                    { "a guillotine choke", "GrapplingGuillotine" },
                                                                    { "a kimura", "GrapplingKimura" },
                                                                    { "a leg lock", "GrapplingLock" },
                                                                    { "a foot lock", "GrapplingLock" },
                                                                    { "an ankle lock", "GrapplingLock" },
                                                                    { "a heel hook", "GrapplingLock" },
                                                                    { "a knee bar", "GrapplingLock" },
                                                                    { "an omoplata", "GrapplingOmoplata" },
                                                                    { "a rear naked choke", "GrapplingRearNakedChoke" },
                                                                    { "a shoulder lock", "GrapplingShoulderLock" },
                                                                    { "a triangle choke", "GrapplingTriangleChoke" },

                                                                    { "jaw of #2", "Head" },
                                                                    { "head of #2", "Head" },
                                                                    { "leg of #2", "Head" },

                                                                    { "mid section of #2", "Torso" },
                                                                    { "body of #2", "Torso" },
                                                                    { "Block", "Block" }
                                                                };

    void Awake()
    {
        _playerHpAnimatedBar.SetValue(100.0f);
        _opponentHpAnimatedBar.SetValue(100.0f);
    }

    /// <summary>
    /// Fired by the prefab's animation at the moment of impact through the callback wired in
    /// SetHitData; it reads _fightAnimation without a null check, so a hit must be loaded.
    /// </summary>
    void OnAnimationHit()
    {

        //active smoke particle
        if (_fightAnimation.particle != null)
            _fightAnimation.particle.Play();

        //flash now
        _flashTween.ResetToBeginning();
        _flashTween.PlayForward();
        _redFlashTween.ResetToBeginning();
        _redFlashTween.PlayForward();

        // While hidden, the particles just started are made invisible by disabling the main and
        // every child particle renderer; Show(true) turns them back on.
        if (_hide && _fightAnimation.particle != null)
        {
            _fightAnimation.particle.GetComponent<Renderer>().enabled = false;
            foreach (ParticleSystem p in _fightAnimation.transform.GetComponentsInChildren<ParticleSystem>())
                p.GetComponent<Renderer>().enabled = false;
        }

        if (!_hide)
        {
            StartCoroutine(Shake());
            Gina.Instance.soundManager.Play(SoundsList.Sounds.FIGHT_HIT);
        }

        SetDamageVisualization();
    }

    /// <summary>
    /// A left attacker damages the opponent bar; otherwise the player bar takes the stored damage.
    /// </summary>
    void SetDamageVisualization()
    {
        if (_leftAttacker)
        {
            _opponentHpAnimatedBar.SetAnimatedDamageValue(_currentDamage);
        }
        else
        {
            _playerHpAnimatedBar.SetAnimatedDamageValue(_currentDamage);
        }
    }

    /// <summary>
    /// Fired when the prefab's animation finishes; destroys the animator's object and clears both
    /// references, so Show then sees no current animation.
    /// </summary>
    void OnAnimationEnd()
    {
		NGUITools.Destroy(_animator.gameObject);
        _fightAnimation = null;
        _animator = null;
    }

    /// <summary>
    /// Sets max, value and damage value so no pending damage shows at the start; MaxHealth 200 with
    /// BeginHealthA 150 shows a three-quarter bar.
    /// </summary>
    public void SetHpBars(FightData fd)
    {
        _playerHpAnimatedBar.SetMaxValue(fd.FighterA.MaxHealth);
        _opponentHpAnimatedBar.SetMaxValue(fd.FighterB.MaxHealth);

        _playerHpAnimatedBar.SetValue(fd.BeginHealthA);
        _opponentHpAnimatedBar.SetValue(fd.BeginHealthB);

        _playerHpAnimatedBar.SetDamageValue(fd.BeginHealthA);
        _opponentHpAnimatedBar.SetDamageValue(fd.BeginHealthB);
    }

    void Update()
    {

    }

    IEnumerator Shake() 
    {

        float elapsed = 0.0f;
        float fThreshold = 0.00125f;
        Vector3 downScaleThreshold = new Vector3(fThreshold, fThreshold, fThreshold);
        Vector3 upScaleThreshold = new Vector3(2 * fThreshold, 2 * fThreshold, 2 * fThreshold);

        Vector3 originalCamPos = Camera.main.transform.localPosition;
        while (elapsed < shakeDuration) 
        {
            elapsed += Time.deltaTime;          
            float percentComplete = elapsed / shakeDuration;         
            // Damping stays 1 for the first 75% and then falls linearly to 0. At 87.5% done,
            // 4*0.875-3 = 0.5, so damper is 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
            // Perlin noise in about 0..1 is mapped to about -1..1; the different time scales make
            // x change fast and y slowly.
            float x = Mathf.PerlinNoise(Time.time * 100, -Time.time * 100) * 2 - 1; 
            float y = Mathf.PerlinNoise(Time.time, -Time.time) * 2 - 1; 
            float rot = (Mathf.PerlinNoise(Time.time * 10, -Time.time * 10) * 2 - 1) * 1.35f;
    		x *= shakePower * damper;
    		y *= shakePower * damper;

            foreach(Transform trans in shakeResizeObjects)
            {
                //zoom
                if (elapsed < (shakeDuration * (2.0f / 3.0f)))
                {
                    // In the growth phase scale rises by 0.0025 per frame while X scale plus
                    // 0.00125 stays under 1.075. The later phase shrinks it by 0.00125 while it
                    // stays above 1.00125.
                    if (trans.localScale.x + fThreshold < 1.075f)
                        trans.localScale += upScaleThreshold;
                }
                else
                {
                    if (trans.localScale.x - fThreshold > 1.00f)
                        trans.localScale -= downScaleThreshold;
                }
            
            }

        	Vector3 localPos = originalCamPos;
       	    localPos.x += x;
       	    localPos.y += y;
       	    Camera.main.transform.localPosition = localPos;

            Quaternion newRot = Quaternion.Euler(0, 0, rot);
            Camera.main.transform.localRotation = newRot;

       	    yield return null;
        }

        // Restores the saved camera position and a zero rotation, and sets every listed object to
        // unit scale whatever scale it had before.
        Camera.main.transform.localPosition = originalCamPos;
        Camera.main.transform.localRotation = Quaternion.identity;

        //reset objects scale
        foreach(Transform trans in shakeResizeObjects)
        {
            trans.localScale = Vector3.one;
        }

    }

    void ResetAnimationOnTweeners(List<UITweener> tweeners)
    {
        foreach (var tweener in tweeners)
        {
            tweener.ResetToBeginning();
        }
    }

    public void LoadNewAsset()
    {
    }

    /// <summary>
    /// Sets up one hit in this order. It resolves the prefab name, which also sets _grappling,
    /// mirrors the parent and applies the fallbacks. It then spawns the prefab, starts its animator
    /// state and wires the hit and end callbacks to this panel.
    /// </summary>
    internal void SetHitData(HitData hit, bool leftAttacker, string what, string where)
    {
		NGUITools.SetActive(winnerNameLabel.gameObject, false);
        _currentDamage  = (int)hit.Damage;
        _leftAttacker   = leftAttacker;

        string prefabName = GetPrefabName(what, where, leftAttacker);

        //flip side
        if (!leftAttacker)
        {
            // A left attacker turns the parent 180 degrees around Y, mirroring the scene;
            // GetPrefabName swaps left and right in the move text to match.
            _animationParent.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            _animationParent.transform.eulerAngles = new Vector3(0, 180.0f, 0);
        }

        // An unknown move, checked on the unswapped text, gives LeftStraightPunchHead and
        // overrides GetPrefabName's omoplata default.
        if (!prefabNameDictionary.ContainsKey(what))
        {
            prefabName = prefabNameDictionary["left straight"] + prefabNameDictionary["jaw of #2"];
        }    
        // Any hook to the torso becomes LeftHookPunchHead. For example, left hook to body of #2
        // from a left attacker first resolves to RightHookPunchTorso.
        if (prefabName.Contains("Hook") && prefabName.Contains("Torso"))
        {
            prefabName = prefabNameDictionary["left hook"] + prefabNameDictionary["jaw of #2"];
        }

		// Loaded prefabs stay in memory until OnDisable unloads unused assets; each UIPanel inside
		// the new child is anchored to the parent with zero offsets.
		GameObject animationPrefab = Resources.Load(LocalizationManager.fightAnimationResourcesPath + prefabName) as GameObject;
		GameObject fightAnimationObject = NGUITools.AddChild(_animationParent, animationPrefab);
		foreach(UIPanel panel in fightAnimationObject.GetComponentsInChildren<UIPanel>())
		{
			panel.SetAnchor(_animationParent, 0, 0, 0, 0);
		}
        _fightAnimation = fightAnimationObject.GetComponent<FightAnimation>();

        _animator = _fightAnimation.animator;

        _animator.enabled = true;
            
        if (!_grappling)
        { 
            // The state name is the prefab name, so each prefab's controller needs a Base Layer
            // state of that name.
            _animator.Play("Base Layer." + prefabName);
        }
        else
        {
            _animator.Play("Base Layer.Grappling");
        }

        _fightAnimation.animEvents.animationEnd		= OnAnimationEnd;
        _fightAnimation.animEvents.animationHit		= OnAnimationHit;
        SetTweenText(what, hit.Damage.ToString());
    }

    /// <summary>
    /// Hides by alpha only, so the animation, its events and the bar updates keep running; the
    /// particle renderers and the _hide flag follow the same switch.
    /// </summary>
    public void Show(bool show)
    {
        if (show)
        {
            _panel.alpha = 1.0f;
            _animationBackgroundSprite.alpha = 1.0f;

            if (_fightAnimation != null && _fightAnimation.particle != null)
            {
                _fightAnimation.particle.GetComponent<Renderer>().enabled = true;
                foreach (ParticleSystem p in _fightAnimation.transform.GetComponentsInChildren<ParticleSystem>())
                    p.GetComponent<Renderer>().enabled = true;
            }

            _hide = false;
        }
        else
        {
            _panel.alpha = 0;
            _animationBackgroundSprite.alpha = 0;

            if (_fightAnimation != null && _fightAnimation.particle != null)
            {
                _fightAnimation.particle.GetComponent<Renderer>().enabled = false;
                foreach (ParticleSystem p in _fightAnimation.transform.GetComponentsInChildren<ParticleSystem>())
                    p.GetComponent<Renderer>().enabled = false;
            }

            _hide = true;
        }
    }

    /// <summary>
    /// Builds the name from the move part of what plus the target part of where. With changeSides
    /// true, every left becomes right, or, if there is no left, every right becomes left. An
    /// unknown non-empty what gives GrapplingOmoplata, and an unknown where adds nothing. An empty
    /// or null where marks the hit as grappling, and an empty what leaves only the target part.
    /// </summary>
    private string GetPrefabName(string what, string where, bool changeSides)
    {
        string prefabName = string.Empty;

        if (what != null && what != string.Empty)
        {
            if (changeSides)
            {
                if (what.Contains("left"))
                {
                    what = what.Replace("left", "right");
                }
                else if (what.Contains("right"))
                {
                    what = what.Replace("right", "left");
                }
            }

            if (prefabNameDictionary.ContainsKey(what))
                prefabName = prefabNameDictionary[what];
            else
                prefabName = prefabNameDictionary["an omoplata"];
        }
        if (where != null && where != string.Empty)
        {
            if (prefabNameDictionary.ContainsKey(where))
                prefabName += prefabNameDictionary[where];

            _grappling = false;
        }
        else
        {
            _grappling = true;
        }

        return prefabName;
    }

    /// <summary>
    /// Rewinds both text tweens but plays only the first forward; the label shows the move text.
    /// </summary>
    private void SetTweenText(string what, string damage)
    {
        _damageLabel.gameObject.SetActive(true);

        _textTweeners[0].ResetToBeginning();
        _textTweeners[1].ResetToBeginning();
        _textTweeners[0].PlayForward();


        _damageLabel.text = what;
    }

    private void SetTexturesAndAnimations(string what, string where)
    {
        int animatorLayerMask = -1;
        if (what != null && what != string.Empty)
        {
            //select hit type animation & set AnimatorLayer
            _animator.enabled = true;
            _animator.Play(animatorLayerMask);
        }

        if (where != null && where != string.Empty)
        {
            if (prefabNameDictionary.ContainsKey(where))
            {
                if (prefabNameDictionary[where] == "head")
                {
                    if (prefabNameDictionary[what].Contains("Straight") || prefabNameDictionary[what].Contains("Uppercut"))
                    {
                        where = "headStraightPunch";
                    }
                    else if (prefabNameDictionary[what].Contains("Hook"))
                    {
                        if (what.Contains("left"))
                            where = "headHookPunchLeftHand";
                        else
                            where = "headHookPunchRightHand";
                    }
                    else
                    {
                        where = "headStraightPunch";
                    }
                }
            }

            //get the string from the list
            if (prefabNameDictionary.ContainsKey(where))
                where = prefabNameDictionary[where];
        }
    }

    /// <summary>
    /// Frees assets loaded through Resources.Load, such as hit prefabs, that nothing references any
    /// more.
    /// </summary>
    void OnDisable()
    {
        Resources.UnloadUnusedAssets();
    }

    public FightAnimation fightAnimation { get { return _fightAnimation; } set { _fightAnimation = value; } }
    /// <summary>
    /// Switches to the result view: shows the winner label, sets the text tween targets to full
    /// scale and full alpha without playing them, and removes the mirroring.
    /// </summary>
    internal void SetFightSummary(int fightResult, string winnerName)
    {
		NGUITools.SetActive(winnerNameLabel.gameObject, true);

        _textTweeners[0].transform.localScale = Vector3.one;
        _textTweeners[1].GetComponent<UIWidget>().alpha = 1;

		winnerNameLabel.text = winnerName;
		_animationParent.transform.eulerAngles = new Vector3(0, 0, 0);
    }
}
