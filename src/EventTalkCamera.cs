/*
 * Places a talk camera beside a target and gives it the left or right half of the main camera's
 * viewport, so two speakers can be shown side by side; Init sets the target and the viewport.
 */
using UnityEngine;

public class EventTalkCamera : MonoBehaviour
{
	public enum Type
	{
		Left,
		Right,
	}

	private GameObject target;
	public Type type = Type.Left;
	private readonly Vector3 direction = new Vector3(0.3f, 0f, 1f);
	private readonly Vector3 distance = new Vector3(1.5f, 0f, 1.5f);

	public void Init(GameObject target, Type type)
	{
		this.target = target;
		this.type = type;
		GetComponent<Camera>().rect = getViewportRect(this.type);
	}

	void Update()
	{
		if(target != null) {
			// For Left, the offset is (0.3,0,1) in the target's local frame, mirrored on X for
			// Right and scaled by 1.5 on X and Z; the height stays at the target's.
			Vector3 offsetDirection = target.transform.TransformDirection(getDirection(type));
			transform.position = target.transform.position;
			transform.position += new Vector3(offsetDirection.x * distance.x, 0f, offsetDirection.z * distance.z);
			transform.LookAt(target.transform.position);
		}
	}

	private Rect getViewportRect(Type type)
	{
		Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		Rect viewportRect = new Rect();
		viewportRect.x	= mainCamera.rect.x;
		viewportRect.y	= 0.225f;
		viewportRect.width	= mainCamera.rect.width * 0.5f;
		viewportRect.height = 0.8f;

        // 右側に表示する場合
		if(type == Type.Right) {
			// With a full-screen main camera, Left covers x from 0 to 0.5 and Right from 0.5 to 1.
			viewportRect.x += viewportRect.width;
		}

		return viewportRect;
	}

	private Vector3 getDirection(Type type)
	{
		return new Vector3((type == Type.Left) ? direction.x : -direction.x, direction.y, direction.z);
	}
}
