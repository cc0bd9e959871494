using UnityEngine;

/// <summary>
/// Wanders to random points near the spawn position using iTween and scales the Animator speed to
/// how fast the object actually moves.
/// </summary>
public class Fish : MonoBehaviour
{
	public bool Swiming = false;
	Vector3 position;
	Vector3 prevPos;
	Vector3 startPos;
	Animator animator;

	void Awake()
	{
		//アニメーションデフォルトを初期化
		position = transform.position;
		prevPos = position;
		startPos = position;
		animator = transform.GetComponent<Animator>();
		// Starts at normal speed until Update measures real movement.
		animator.SetFloat("speed", 1);
	}

	void Update()
	{
		float distance = 0;
		//ターゲット地点に到着したら新しい地点を算出
		if (Swiming && transform.position == position)
		{
			//randomに新しいtargetを取る
			Vector2 circle = Random.insideUnitSphere * 3.0f;
			
			// Only x and y of the random sphere point are kept; they become x and z, so each
			// target lies within 3 units of the start on the start height.
			position = new Vector3(circle.x + startPos.x, startPos.y, circle.y + startPos.z);
			float moveTime = Random.Range(4.0f, 8.0f);
			// Each leg takes 4 to 8 seconds; a new leg starts only once the tween has landed
			// exactly on the target.
			iTween.MoveTo(gameObject, iTween.Hash("x", position.x, "y", position.y, "z", position.z, "time", moveTime, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.LookTo(gameObject, position, 3.5f);
		}
		//----アニメーションスピード調整---------
		distance = Time.deltaTime > 0 ? Vector3.Distance(transform.position, prevPos) / Time.deltaTime : 0;
		// Speed is the distance moved since the last frame divided by the frame's time, so a still
		// (or paused) fish plays at speed 0.
		animator.speed = distance;
		prevPos = transform.position;
	}
}
