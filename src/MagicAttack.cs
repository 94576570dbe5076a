/*
 * A RangedWeapon whose shot is a magic ball driven by animation events. OnCreateMagicBall picks a
 * cast type, matches the playing animator state on layer 2 to a DataAniamtion and spawns the ball
 * at the matching hand point. Update keeps pulling the ball toward that point as the hands move.
 * OnThrowMagicBall launches the ball at the target's spine, or straight ahead when there is no
 * target, then releases it so a new create is needed for the next throw.
 */
using UnityEngine;


public class MagicAttack : RangedWeapon
{
    [SerializeField] private DataAniamtion[] _dataAniamtions;
	
    private Animator _animator;

    public HumanBodyBones leftHand, rightHand;
    
    private MagicBall magicBall;
    private DataAniamtion dataAniamtion;
    
    public GameObject prefabBall;

    private int lastTypeAnimation;
    private int countRepeat;

    [SerializeField] private float _speedMagicBall = 3;
    [SerializeField] public float _speedMagicBallInHands = 10;
    [SerializeField] private float _magicBallLifeTime = 10;
    void Update()
    {
        // Does nothing between a throw and the next create.
        if (!magicBall) return;

        if (_animator == null)
            _animator = transform.root.GetComponent<Animator>();

        if (dataAniamtion != null && magicBall != null)
        {
            if (dataAniamtion.typeAnimation == TypeAnimation.BOTH_HANDS)
            {
                var rightHandPosition = _animator.GetBoneTransform(rightHand).position;
                var leftHandPosition = _animator.GetBoneTransform(leftHand).position;
                var ray = new Ray(rightHandPosition, leftHandPosition - rightHandPosition);
                // Halfway along the ray from the right hand to the left is their midpoint: right
                // (0,1,0) and left (0,1,0.4) give (0,1,0.2).
                var centerPoint = ray.GetPoint(Vector3.Distance(rightHandPosition, leftHandPosition) / 2);
                // MoveTowards caps movement at _speedMagicBallInHands × deltaTime, so the ball
                // trails fast hands instead of snapping.
                magicBall.transform.position = Vector3.MoveTowards(magicBall.transform.position, centerPoint,Time.deltaTime*_speedMagicBallInHands);
            }
            else
            {
                // A one-hand cast holds the ball at the other hand: RIGHT_HAND uses the leftHand
                // bone.
                var anotherHandPosition = _animator.GetBoneTransform(dataAniamtion.typeAnimation == TypeAnimation.RIGHT_HAND ? leftHand : rightHand).position;
                magicBall.transform.position = Vector3.MoveTowards(magicBall.transform.position, anotherHandPosition,Time.deltaTime*_speedMagicBallInHands);
            }
        }
    }

    public void OnCreateMagicBall()
    {
        dataAniamtion = null;

        if (_animator == null)
            _animator = transform.root.GetComponent<Animator>();

        // Random.Range(int, int) excludes the upper bound, so each draw is 0 or 1.
        var randType = Random.Range(0, 2);
        while (true)
        {
            randType = Random.Range(0, 2);

            // A new type sets CastType and resets the counter. A repeat leaves CastType as it is
            // and exits, because the count is still 2 or less; on a third repeat in a row the loop
            // keeps drawing until the other type comes up.
            if (lastTypeAnimation != randType)
            {
                _animator.SetInteger("CastType", randType);
                countRepeat = 0;
                lastTypeAnimation = randType;
                break;
            }
            else
            {
                countRepeat++;
            }

            if (countRepeat <= 2)
            {
                break;
            }
        }

        for (int i = 0; i < _dataAniamtions.Length; i++)
        {
            // The first entry whose name matches the current state on layer 2 wins.
            if (_animator.GetCurrentAnimatorStateInfo(2).IsName(_dataAniamtions[i].nameAnimation))
            {
                dataAniamtion = _dataAniamtions[i];

                break;
            }
        }
        


        // With no match the error is logged and no ball is made, and OnThrowMagicBall then logs
        // too.
        if (dataAniamtion == null)
        {
            Debug.LogError("Not finding dataAniamtion!");
            return;
        }

        if (dataAniamtion.typeAnimation == TypeAnimation.BOTH_HANDS)
        {
            var rightHandPosition = _animator.GetBoneTransform(rightHand).position;
            var leftHandPosition = _animator.GetBoneTransform(leftHand).position;
            var ray = new Ray(rightHandPosition, leftHandPosition - rightHandPosition);
            var centerPoint = ray.GetPoint(Vector3.Distance(rightHandPosition, leftHandPosition) / 2);
            magicBall = CreateMagicBall(centerPoint);
        }
        else
        {
            var anotherHandPosition = _animator.GetBoneTransform(dataAniamtion.typeAnimation == TypeAnimation.RIGHT_HAND ? leftHand : rightHand).position;
            magicBall = CreateMagicBall(anotherHandPosition);
        }
    }

    public void OnThrowMagicBall(CharLife targetCharacterCharLife)
    {
        if (dataAniamtion == null)
        {
            Debug.LogError("Not finding dataAniamtion!");
            return;
        }

        if (!magicBall)
        {
            return;
        }

        if (_animator == null)
            _animator = transform.root.GetComponent<Animator>();


        // With no target, the ball flies along the character's forward.
        if (!targetCharacterCharLife)
        {
            magicBall.Throw(transform.root.forward, _speedMagicBall, transform.root, _magicBallLifeTime);
            magicBall = null;
            return;
        }

        if (dataAniamtion.typeAnimation == TypeAnimation.BOTH_HANDS)
        {
            var rightHandPosition = _animator.GetBoneTransform(rightHand).position;
            var leftHandPosition = _animator.GetBoneTransform(leftHand).position;
            var ray = new Ray(rightHandPosition, leftHandPosition - rightHandPosition);
            var centerPoint = ray.GetPoint(Vector3.Distance(rightHandPosition, leftHandPosition) / 2);
            // The target's root must have a humanoid Animator, since its Spine bone is the aim
            // point.
            var directionToTarget = (GetTargetPosition(targetCharacterCharLife.transform) - centerPoint).normalized;
            magicBall.Throw(SetVectorX(transform.root, directionToTarget), _speedMagicBall, transform.root, _magicBallLifeTime);
        }
        else
        {
            var anotherHandPosition = _animator.GetBoneTransform(dataAniamtion.typeAnimation == TypeAnimation.RIGHT_HAND ? leftHand : rightHand).position;
            var directionToTarget = (GetTargetPosition(targetCharacterCharLife.transform) - anotherHandPosition).normalized;
            magicBall.Throw(SetVectorX(transform.root, directionToTarget), _speedMagicBall, transform.root, _magicBallLifeTime);
        }

        // Dropping the reference stops Update from steering the thrown ball.
        magicBall = null;
    }

    private Vector3 GetTargetPosition(Transform target)
    {
        var pos = target.root.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).position;
        return pos;
    }

    private MagicBall CreateMagicBall(Vector3 pointCreate)
    {
        var ball = Instantiate(prefabBall).GetComponent<MagicBall>();

        ball.transform.position = pointCreate;
        return ball;
    }

    /// <summary>
    /// Removes the sideways component in the character's local space, so the throw stays in its
    /// forward/up plane. Local (0.6,0,0.8) becomes (0,0,0.8); the result is not renormalized.
    /// </summary>
    private Vector3 SetVectorX(Transform human, Vector3 directionToTarget)
    {
        Vector3 localDirection = transform.root.InverseTransformVector(directionToTarget);
        localDirection.x = 0;
        localDirection = transform.root.TransformVector(localDirection);
        return localDirection;
    }

    /// <summary>
    /// Names which hand or hands a cast animation uses.
    /// </summary>
    public enum TypeAnimation
    {
        LEFT_HAND = 0,
        RIGHT_HAND = 1, 
        BOTH_HANDS = 2
    }

    [System.Serializable]
    public class DataAniamtion
    {
        public string nameAnimation;
        public TypeAnimation typeAnimation;
    }
}
