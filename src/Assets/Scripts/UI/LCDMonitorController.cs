/*
 * Scrolls a label across a sprite screen like a ticker. Init sizes a TweenPosition to cross the
 * full distance, and both the tween's finish and a one-second repeating invoke call MoveLetters.
 */
using UnityEngine;

public class LCDMonitorController : MonoBehaviour {
    private UISprite _screen;
    [SerializeField]
    private Transform _tweenTarget;
    [SerializeField] private TweenPosition _tweenPosition;
    
    [Header("Tween Atributes")] [SerializeField]
    private int StartPosition=600;
    [SerializeField]
    [Range(0.05f,1.0f)]
    [Tooltip("Speed depends on overall distance")]
    private float speed=0.5f;
    
    // Use this for initialization
	void Start () {
		Init();
	    InvokeRepeating("MoveLetters", 1,1);
	}

    [ContextMenu("Init")]
    public void Init()
    {
        _screen = gameObject.GetComponent<UISprite>();

        UILabel _letters = _tweenPosition.gameObject.GetComponent<UILabel>();
        
        // Trailing spaces widen the label, so there is blank space before the text repeats.
        _letters.text += "                                        ";
        // Example: a 400-wide label on a 200-wide screen gives a distance of 400. At speed 0.5
        // that gives (400/20)*0.5 = 10 seconds, and higher speed shortens it.
        float _tweenDistance = _letters.width/2+_screen.width;
       _tweenPosition.from.x = _tweenDistance;
       _tweenPosition.to.x = -_tweenDistance;
       _tweenPosition.duration = (_tweenDistance/20)*(1.0f-speed );
        _tweenPosition.onFinished.Add(new EventDelegate(new EventDelegate.Callback(MoveLetters)));
    }

    public  void MoveLetters()
    {
        // Snaps the tweened object back to StartPosition on x before replaying the tween.
        _tweenTarget.localPosition = new Vector3(StartPosition,_tweenTarget.localPosition.y,_tweenTarget.localPosition.z);
        _tweenPosition.PlayForward();
    }
}
