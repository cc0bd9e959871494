/*
 * Frames a close-up of one object. Initialize parents the camera to faceTarget, moves every
 * transform under target onto one layer and limits the culling mask to that layer, and LateUpdate
 * keeps the camera at a fixed offset. OnDestroy puts all of those objects back on the root's
 * original layer.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FaceCamera : MonoBehaviour
{
	private GameObject target;
	private Transform faceTarget;
	private Vector3 direction;
	private float distance;
	private int originalLayer;

	public void Initialize(GameObject target, Transform faceTarget, Vector3 direction,
						   float distance, WorldData.Layer layer = WorldData.Layer.FaceCamera, CameraClearFlags clearFlag = CameraClearFlags.SolidColor)
	{
		if(target != null) {
			this.target = target;

			originalLayer = target.layer;

			// faceTarget is used here without a check, so it must be given whenever target is.
			transform.parent = faceTarget.transform;
			this.faceTarget = faceTarget;
			this.direction = direction;
			this.distance = distance;
			updatePosition();

			int actorLayer = WorldData.GetLayer(layer);
			GetComponent<Camera>().cullingMask = 1 << actorLayer;
			Transform[] childrenTransform = this.target.GetComponentsInChildren<Transform>();
			foreach(Transform child in childrenTransform) {
				child.gameObject.layer = actorLayer;
			}

			if(CameraClearFlags.SolidColor != clearFlag) {

				GetComponent<Camera>().clearFlags = clearFlag;
			}
		} else {
			// Without a target, only this component is removed; the camera itself stays.
			Destroy(this);
		}
	}

	void LateUpdate()
	{
		updatePosition();
	}

	private void updatePosition()
	{
		if(GetComponent<Camera>().enabled) {
			transform.position = faceTarget.transform.position;
			transform.rotation = Quaternion.identity;
			// Identity rotation makes Translate work in world space, so the offset is direction
			// turned by faceTarget's rotation; direction (0,0,1) with distance 0.5 puts the camera
			// half a unit along faceTarget's forward axis.
			transform.Translate(faceTarget.transform.rotation * direction * distance);
			transform.LookAt(faceTarget.transform.position);
		}
	}

	void OnDestroy()
	{
		if(target != null) {
			Transform[] childrenTransform = target.GetComponentsInChildren<Transform>();
			foreach(Transform child in childrenTransform) {
				child.gameObject.layer = originalLayer;
			}
		}
	}
}
