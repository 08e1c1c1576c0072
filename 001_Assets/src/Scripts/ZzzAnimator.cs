using UnityEngine;

public static class ZzzAnimator
{
    /// <summary>
    /// Only layer 0 is checked. While a transition is running, the state never counts as completed.
    /// </summary>
    public static bool HasStateCompleted(this Animator self, int stateNameHash)
    {
        // IMPORTANT: This must return true if the animator has not been set!
        if(self == null) return true;

        if(self.IsInTransition(0)) return false;

        var state = self.GetCurrentAnimatorStateInfo(0);
        if(state.shortNameHash != stateNameHash) return false;

        // normalizedTime keeps rising past 1 on a looping state, so a loop counts as completed
        // after its first pass.
        return state.normalizedTime > 0.99f;
    }

    public static bool HasStateCompleted(this Animator self, int stateNameHash, float remainingTime)
    {
        // IMPORTANT: This must return true if the animator has not been set!
        if(self == null) return true;

        if(self.IsInTransition(0)) return false;

        var state = self.GetCurrentAnimatorStateInfo(0);
        if(state.shortNameHash != stateNameHash) return false;

        // Remaining seconds = length * (1 - 0.99 * normalizedTime). For example, length 2 s at
        // normalizedTime 0.5 gives 2 - 0.99 = 1.01 s, which is compared with remainingTime.
        return state.length - state.normalizedTime * 0.99f * state.length <= remainingTime;
    }
}
