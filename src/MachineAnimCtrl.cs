/*
 * Stops every child Animation in Awake, then in Start moves each one's states to a random time
 * within its clip and plays it, so copies don't move in lockstep.
 */
using UnityEngine;

public class MachineAnimCtrl : MonoBehaviour
{
	Animation[] _childAnims;

	// Use this for initialization
	void Awake()
	{
		_childAnims = GetComponentsInChildren<Animation>();

		foreach (var childAnim in _childAnims)
		{
			childAnim.Stop();
		}
	}

	void Start()
	{
		foreach (var childAnim in _childAnims)
		{
			float offset = Random.Range(0f, childAnim.clip.length);
			foreach (AnimationState state in childAnim)
			{
				state.time = offset;
			}
			childAnim.Play();
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
