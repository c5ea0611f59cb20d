/*
 * Shows the button only while the login flag is true. A click opens the platform leaderboard UI,
 * and further clicks within 10 frames are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LeaderBoardBtn : MonoBehaviour {

	public Button btn;

	public BoolValue loginSuccessfulValue;

	void Start()
	{
		loginSuccessfulValue.prop.Subscribe(b=>{
			btn.gameObject.SetActive(b);
		}).AddTo(this);

		btn.OnClickAsObservable()
			.ThrottleFirstFrame(10)
			.Subscribe(_ =>
				{
					OnClickLeader();
				}).AddTo(this);
	}

	void OnClickLeader()
	{
		UnityEngine.Social.ShowLeaderboardUI();
	}
}
