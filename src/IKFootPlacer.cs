/*
 * A plain helper, not a component, whose OnAnimatorIK lowers each foot onto ground found by a
 * short downward raycast. It skips this work beyond 15 units from the main camera.
 */
using UnityEngine;
using DG.Tweening;

public class IKFootPlacer// footPlace in here http://wiki.unity3d.com/index.php/ExampleClass/IKFeet
{
	private Animator _animator;
	AvatarIKGoal[] _foots = new AvatarIKGoal[] {AvatarIKGoal.LeftFoot,AvatarIKGoal.RightFoot};

	private bool _footInited;
	private Vector3 _footOffset = Vector3.down * 0.15f;

	public IKFootPlacer(Animator animator)
	{
		_animator = animator;
	}

	public void OnAnimatorIK()
	{
		if (!_footInited)
		{
			// On the first call, measures the toe's height relative to the foot IK target. A toe
			// 0.1 below the target later puts the target 0.1 above the hit point.
			_footOffset = Vector3.up * (_animator.GetBoneTransform(HumanBodyBones.LeftToes).position - _animator.GetIKPosition(AvatarIKGoal.LeftFoot)).y;
			_footInited = true;
		}
		if (Camera.main == null)
		{
			return;
		}
		if (Vector3.Distance(Camera.main.transform.position, _animator.transform.position) > 15)
		{
			return;
		}
		foreach (var foot in _foots)
		{
			RaycastHit hit;
			// The ray starts 0.4 above the current target and is 0.4 long, so feet with no ground
			// within that span keep their animated position.
			if (Physics.Raycast(_animator.GetIKPosition(foot) + Vector3.up*0.4f,Vector3.down, out hit, 0.4f))
			{
                _animator.SetIKPosition(foot, hit.point - _footOffset);
                _animator.SetIKPositionWeight(foot, 1);
			}
		}
	}
}
