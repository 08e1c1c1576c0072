/*
 * Handles an animation event by playing its object parameter at this object's position. A SoundCue
 * plays as a one-shot sound. A GameObject carrying an EffectRoot plays as a one-shot effect with
 * this object's rotation. Anything else is ignored.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// Plays sounds and effects on animation events.
    /// </summary>
    public sealed class AnimatorEventReceiver : MonoBehaviour
    {
        private void Start()
        {
        }

        public void OnAnimatorEvent(AnimationEvent animationEvent)
        {
            var sound = animationEvent.objectReferenceParameter as SoundCue;
            if (sound != null)
            {
                SoundManager.PlayOneShot(sound, transform.position);
                return;
            }

            var effect = animationEvent.objectReferenceParameter as GameObject;
            if (effect != null && effect.GetComponent<EffectRoot>() != null)
            {
                EffectManager.PlayOneShot(effect, transform.position, transform.rotation);
                return;
            }
        }
    }
}
