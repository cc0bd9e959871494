/*
 * Drives a battle camera in one of two modes chosen by CameraEnabled. When enabled, it orbits
 * targetPosition on a horizontal circle and sweeps angle from a start angle to an end angle for
 * each State, switching between Rotation1 and Rotation2 when the end is reached; per-state tables
 * give the duration, field of view, radius and offsets. When disabled, it copies the main camera's
 * pose, may jump to a CameraPosition marker under a Mine or Herb zone the player stands in, and
 * aims at the midpoint between the player and the monster. Initialize must run first, because it
 * stores the main camera and sets cameraEnabled, which starts false.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BattleCamera : MonoBehaviour
{
	/// <summary>
	/// The enum values index the per-state tables below, so each table needs one entry per value,
	/// in this order.
	/// </summary>
	public enum State
	{
		Idle,
		Rotation1,
		Rotation2,
	}

	private State currentState;

	private Camera mainCamera;
	public Camera MainCamera { get { return mainCamera; } }
	
	private Vector3 targetPosition;


	/// <summary>移動に使用するゲームオブジェクト</summary>
	private GameObject player, monster, character;

	/// <summary>カメラプレビュー切り替え時のLookAt用</summary>
	private Vector3 cameraLookAt;

	/// <summary>採掘・採集ゾーンから検出したカメラ位置</summary>
	private Transform zoneCamera;

	/// <summary>採掘ゾーン</summary>
	private GameObject[] zoneMine;

	/// <summary>採集ゾーン</summary>
	private GameObject[] zoneHerb;

	/// <summary>ゾーン指定の視野角</summary>
	private float viewValue;

	/// <summary>カメラ視線</summary>
	private float angle;

	private bool cameraEnabled;

	/// <summary>
	/// shakeIntensity drops by shakeDecay on every enabled frame until it is no longer positive;
	/// with the defaults of 0.1 and 0.004 the shake lasts 25 frames.
	/// </summary>
	private float shakeIntensity;
	private float shakeDecay;

	/// <summary>カメラ回転持続時間</summary>
	public float[] Duration = new float[]{
		-1,	// idle
		15,	// Rotation1
		15,	// Rotation2
	};

	/// <summary>カメラ角度</summary>
	public float[] FieldOfView = new float[]{
		60,	// idle
		60,	// Rotation1
		60,	// Rotation2
	};

	/// <summary>カメラ視線開始角度</summary>
	public float[] RotationStartAngle = new float[]{
		0,	// idle
		240,	// Rotation1
		290,	// Rotation2
	};

	/// <summary>カメラ視線終了角度</summary>
	public float[] RotationEndAngle = new float[]{
		0,	// idle
		180,	// Rotation1
		330,	// Rotation2
	};

	/// <summary>カメラ視線開始の距離</summary>
	public float[] RotationRadius = new float[]{
		0,	// idle
		6,	// Rotation1
		4,	// Rotation2
	};

	/// <summary>カメラ視線距離修正値</summary>
	public Vector3[] CameraPositionCorrect = new Vector3[]{
		new Vector3(0, 3, -8),	// idle
		new Vector3(0, 7, 0),	// Rotation1
		new Vector3(0, 2, 0),	// Rotation2
	};

	/// <summary>焦点距離修正値</summary>
	public Vector3[] TargetPositionCorrect = new Vector3[]{
		new Vector3(0, 0, 4),	// idle
		new Vector3(0, 0, 2.2f),	// Rotation1
		new Vector3(0, 0, 0.7f),	// Rotation2
	};

	/// <summary>
	/// Each getter reads its table at the current state's index; Idle's Duration of -1 makes
	/// updateCamera skip the angle step.
	/// </summary>
	private float duration { get { return Duration[(int)currentState]; } }
	private float fieldOfView { get { return FieldOfView[(int)currentState]; } }
	private float startAngle { get { return RotationStartAngle[(int)currentState]; } }
	private float endAngle { get { return RotationEndAngle[(int)currentState]; } }
	private float radius { get { return RotationRadius[(int)currentState]; } }
	private Vector3 cameraPositionCorrect { get { return CameraPositionCorrect[(int)currentState]; } }
	private Vector3 targetPositionCorrect { get { return TargetPositionCorrect[(int)currentState]; } }

	/// <summary>カメラ有効切り替え</summary>
	public bool CameraEnabled
	{
		get { return cameraEnabled; }
		set {
			cameraEnabled = value;
			// Disabling also moves targetPosition back to the origin, so after re-enabling, the
			// orbit centres on (0,0,0) until SetTargetPosition is called again.
			if(!cameraEnabled) ResetTargetPosition();
		}
	}

	void Update()
	{
		updateCamera();

		// The state advances only when angle equals endAngle exactly, which relies on
		// UnityUtility.Range returning that bound when the step overshoots it.
		if(currentState != State.Idle && angle == endAngle)
			changeNextState();
	}
    
    /// <summary>カメラ状態切り変え処理</summary>
	void changeState(State state)
	{
		currentState = state;
		angle = startAngle;
	}

	/// <summary>カメラ状態次に切り替え</summary>
	void changeNextState()
	{
		// Rotation1 and Rotation2 alternate for as long as the camera runs; Idle has no case, so
		// an idle camera stays idle.
		switch(currentState) {
		case State.Rotation1: changeState(State.Rotation2); break;
		case State.Rotation2: changeState(State.Rotation1); break; 
		}
	}

	/// <summary>カメラ情報更新処理</summary>
	void updateCamera()
	{
		if(cameraEnabled) {
			float angleStep = 0;
			// The step in degrees is the arc length divided by the duration, times the frame time.
			// Rotation1 sweeps |240-180| = 60 degrees in 15 s, which is 4 degrees per second;
			// Rotation2 sweeps 40 degrees, about 2.67 per second.
			if(startAngle != endAngle && duration > 0)
				angleStep = Mathf.Abs(startAngle - endAngle) / duration * Time.deltaTime;

			// Rotation2 counts up from 290 to 330, and Rotation1 counts down from 240 to 180; when
			// the start and end are equal, as in Idle, angle is pinned to the start.
			if(startAngle < endAngle) {
				angle = UnityUtility.Range(startAngle, endAngle, angle + angleStep);
			} else if(startAngle > endAngle) {
				angle = UnityUtility.Range(endAngle, startAngle, angle - angleStep);
			} else {
				angle = startAngle;
			}

			// 焦点距離修正値を加算
			Vector3 position = targetPosition;
			// The focus offset is added along world axes, not along the camera's axes.
			position += Vector3.forward * targetPositionCorrect.z;
			position += Vector3.right   * targetPositionCorrect.x;
			position += Vector3.up      * targetPositionCorrect.y;
			float radian = angle * Mathf.Deg2Rad;
			// The camera sits on a circle of the state's radius around the focus in the XZ plane
			// and is then shifted by cameraPositionCorrect. In Idle with targetPosition zero, the
			// radius is 0, the focus is (0,0,4), and the camera ends at (0,3,-4) looking at it.
			Vector3 pos = new Vector3(position.x + Mathf.Cos(radian) * radius, position.y, position.z + Mathf.Sin(radian) * radius);
			transform.position = pos + cameraPositionCorrect;
			transform.LookAt(position);
			GetComponent<Camera>().fieldOfView = fieldOfView;

			// Shake is applied after the pose is rebuilt, so its jitter does not pile up across
			// frames.
			updateShake();

		} else {
			if(mainCamera != null) {
				transform.position = mainCamera.transform.position;
				// The copied pose sits one unit below the main camera.
				transform.position -= new Vector3(0, 1, 0);
				transform.eulerAngles = mainCamera.transform.eulerAngles;
				if(player == null) player = GameObject.FindWithTag("PC");

				//採掘ゾーン判定
				if(zoneMine == null && player != null) {
					// zoneMine is kept once searched, so the mine search runs only once even if no
					// zone matched; a match needs an AllyCenter child at exactly the player's
					// position.
					zoneMine = GameObject.FindGameObjectsWithTag("Mine");
					if(player != null && zoneMine != null) {
						foreach(GameObject zone in zoneMine) {
							foreach(Transform child in zone.transform) {
								if(child.name.Contains("AllyCenter") && player.transform.position == child.transform.position) {
									zoneCamera = child.transform.parent.Find("CameraPosition");
									break;
								}
							}
							if(zoneCamera != null) break;
						}
					}
				}

				//採集ゾーン判定
				if(zoneCamera == null && zoneHerb == null && player != null) {
					// Herb zones are searched only when no mine zone supplied a camera marker, and
					// again only once.
					zoneHerb = GameObject.FindGameObjectsWithTag("Herb");
					if(player != null && zoneHerb != null) {
						foreach(GameObject zone in zoneHerb) {
							foreach(Transform child in zone.transform) {
								if(child.name.Contains("AllyCenter") && player.transform.position == child.transform.position) {
									zoneCamera = child.transform.parent.Find("CameraPosition");
									break;
								}
							}
							if(zoneCamera != null) break;
						}
					}
				}

				if(character == null) character = GameObject.Find("Characters");
				// The monster is looked up once under Characters, as a Monster_ child or a Mofu_
				// child holding a mofu:mofu_monster part. cameraLookAt is set to the
				// player–monster midpoint in that same frame, so it does not follow later
				// movement.
				if(character != null && monster == null) {
					foreach(Transform child in character.transform) {
						if(child.name.Contains("Monster_")) {
							monster = child.gameObject;
							break;
						}else if(child.name.Contains("Mofu_")) {
							Transform[] parts = child.GetComponentsInChildren<Transform>(false);
							foreach(Transform part in parts) {
								if(part.name == "mofu:mofu_monster") {
									monster = child.gameObject;
									break;
								}
							}
						}
					}
					//カメラLookAt用と位置用のターゲット
					if(player != null && monster != null) cameraLookAt = (player.transform.position + monster.transform.position) * 0.5f;
				}
				// The zone marker overrides only the position; the rotation still comes from
				// LookAt.
				if(zoneCamera != null) transform.position = zoneCamera.transform.position;
				transform.LookAt(cameraLookAt);
			}

			//描き方の設定
			if(zoneCamera == null || zoneCamera.localScale.y == 1) {
				// A zone marker whose Y scale is not 1 supplies the field of view through that
				// scale; otherwise the main camera's field of view is copied.
				if(mainCamera != null) GetComponent<Camera>().fieldOfView = mainCamera.fieldOfView;
			} else {
				viewValue = zoneCamera.localScale.y;
				// The scale is passed through UnityUtility.Range with the bounds 1 and 179 before
				// it is used as degrees.
				viewValue = UnityUtility.Range(1, 179, viewValue);
				GetComponent<Camera>().fieldOfView = viewValue;
			}
		}
	}
	/// <summary>カメラ回転開始</summary>
	public void StartRotation()
	{
		if(currentState == State.Idle) {
			// Picks one of the two rotations from the parity of UnityUtility.Random, then starts
			// at a random angle within that state's arc rather than at its start; nothing happens
			// unless the camera is idle.
			changeState(UnityUtility.Random() % 2 != 0 ? State.Rotation2 : State.Rotation1);
			angle = Random.Range(startAngle, endAngle);
			updateCamera();
		}
	}

	/// <summary>カメラ休息状態に切り替え</summary>
	public void SetIdle()
	{
		// Returning to Idle resets angle to 0 and repositions the camera at once.
		changeState(State.Idle);
		updateCamera();
	}

	public void SetTargetPosition(Vector3 position)
	{
		targetPosition = position;
	}
	public void ResetTargetPosition()
	{
		SetTargetPosition(Vector3.zero);
	}

	/// <summary>
	/// Copies the main camera's clip planes so both cameras cut off at the same distances, then
	/// resets the focus and the state and turns on orbit mode.
	/// </summary>
	public void Initialize(Camera mainCamera)
	{
		this.mainCamera = mainCamera;
		GetComponent<Camera>().nearClipPlane = mainCamera.nearClipPlane;
		GetComponent<Camera>().farClipPlane = mainCamera.farClipPlane;
		ResetTargetPosition();
		changeState(State.Idle);
		cameraEnabled = true;
	}

	public void StartShake(float intensity = 0.1f, float decay = 0.004f)
	{
		shakeIntensity = intensity;
		shakeDecay = decay;
	}

	private void updateShake()
	{
		if(shakeIntensity > 0) {
			// Adds a random offset inside a sphere of the current intensity and nudges each raw
			// quaternion component by up to a fifth of it.
			transform.position = transform.position + Random.insideUnitSphere * shakeIntensity;
			transform.rotation = new Quaternion(
					transform.rotation.x + Random.Range(-shakeIntensity, shakeIntensity) * 0.2f,
					transform.rotation.y + Random.Range(-shakeIntensity, shakeIntensity) * 0.2f,
					transform.rotation.z + Random.Range(-shakeIntensity, shakeIntensity) * 0.2f,
					transform.rotation.w + Random.Range(-shakeIntensity, shakeIntensity) * 0.2f);
			shakeIntensity -= shakeDecay;
		}
	}
}
