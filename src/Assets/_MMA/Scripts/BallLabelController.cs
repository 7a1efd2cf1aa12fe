/*
 * Shows a row of indicator sprites cloned from a hidden prefab, with exactly one of them
 * highlighted. CreateBalls grows the pool to the requested count but never shrinks it: it hides
 * the extra sprites and highlights index 0. ActiveBall then swaps sprite names so that only the
 * given index uses the active sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallLabelController : MonoBehaviour {

	[SerializeField]
	private UISprite _ballPrefab;
	[SerializeField]
	private string _activeBallSprite = "ball_active";
	[SerializeField]
	private string _inactiveBallSprite = "ball_inactive";

	private List<UISprite> _balls = new List<UISprite>();

	public void CreateBalls(int count)
	{
		NGUITools.SetActive(_ballPrefab.gameObject, false);
		// Example: after CreateBalls(4), a call to CreateBalls(2) keeps all four sprites and
		// deactivates sprites 2 and 3.
		while (_balls.Count < count)
		{
			GameObject ball = NGUITools.AddChild(gameObject, _ballPrefab.gameObject);
			_balls.Add(ball.GetComponent<UISprite>());
		}
		for (int i = 0; i < _balls.Count; i++)
		{
			NGUITools.SetActive(_balls[i].gameObject, i < count);
		}
		ActiveBall(0);
	}

	public void ActiveBall(int index)
	{
		// An index outside the list leaves every sprite inactive.
		for (int i = 0; i < _balls.Count; i++)
		{
			_balls[i].spriteName = (i == index) ? _activeBallSprite : _inactiveBallSprite;
		}
	}
}
