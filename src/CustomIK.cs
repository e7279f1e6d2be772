/*
 * Pins the Animator's hands to target objects during each IK pass: the left hand follows its
 * target's position and rotation at full weight, and the right hand follows only its position.
 */
using UnityEngine;

public class CustomIK : MonoBehaviour
{
    public GameObject leftHandTarget;
    public GameObject rightHandTarget;
    public bool leftHandActive = true;
    public bool rightHandActive = true;
    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnAnimatorIK()
    {
        // The implicit GameObject check skips a target that is unassigned or destroyed.
        if (leftHandTarget && leftHandActive)
        {
            anim.SetIKPosition(AvatarIKGoal.LeftHand, leftHandTarget.transform.position);
            anim.SetIKRotation(AvatarIKGoal.LeftHand, leftHandTarget.transform.rotation);
            anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
            anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);
        }

        if (rightHandTarget && rightHandActive)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
            anim.SetIKPosition(AvatarIKGoal.RightHand, rightHandTarget.transform.position);
        }
    }
}
