/*
 * Bends the spine and shoulders toward an aim direction on each ManualUpdate call. It keeps
 * running angle offsets that change by up to 10 degrees per call and are clamped, and a zero
 * vector resets them.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using DG.Tweening;

public class ThirdPersonalAimController 
{
	private Transform _boneSpine;
	private Transform _boneLeftShoulder;
	private Transform _boneRightShoulder;
	private Transform _transform;
	private float _curSpineAngleOffset;
	private float _curShouldersAngleOffset;

	public ThirdPersonalAimController(Animator animator, Transform thisTrans)
	{
		_boneSpine = animator.GetBoneTransform(HumanBodyBones.Spine);
		_boneLeftShoulder = animator.GetBoneTransform(HumanBodyBones.LeftShoulder);
		_boneRightShoulder = animator.GetBoneTransform(HumanBodyBones.RightShoulder);
		_transform = thisTrans;
	}

	public void ManualUpdate (Vector3 pointRelativeFireSpot) 
	{
        if (pointRelativeFireSpot == Vector3.zero)
        {
            _curSpineAngleOffset = 0.0f;
            _curShouldersAngleOffset = 0.0f;
            return;
        }

        // Only the direction counts: (3,4,0) becomes (0.6,0.8,0), which adds 6 to the spine offset
        // and takes 8 from the shoulder offset.
        pointRelativeFireSpot.Normalize();

        _curSpineAngleOffset += pointRelativeFireSpot.x * 10;
        _curSpineAngleOffset = Mathf.Clamp(_curSpineAngleOffset, -45, 80);
        // The full accumulated offset, not just this call's change, is applied around the
        // character's up axis.
        _boneSpine.Rotate(_transform.up, _curSpineAngleOffset, Space.World);

        _curShouldersAngleOffset -= pointRelativeFireSpot.y * 10;
        _curShouldersAngleOffset = Mathf.Clamp(_curShouldersAngleOffset, -45, 45);
        _boneLeftShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
        _boneRightShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
	}
}
