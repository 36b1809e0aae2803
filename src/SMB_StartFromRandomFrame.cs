/*
 * On its first entry into the state, replays the state from a random time offset; later entries
 * are left alone.
 */
using UnityEngine;

public class SMB_StartFromRandomFrame : StateMachineBehaviour
{
    bool randomized = false;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!randomized)
        {
            animator.Play(stateInfo.nameHash, layerIndex, Random.Range(0.0f, 1.0f));
            randomized = true;
        }
    }
}
