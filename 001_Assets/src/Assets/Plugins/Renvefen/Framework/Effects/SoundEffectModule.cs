/*
 * Plays a SoundCue when the effect plays, attached to the effect root so the sound follows it. On
 * stop it detaches the sound while keeping its world position, and it stops only looping sounds,
 * so one-shots finish on their own. It asks to be played with Late order and stopped with Normal
 * order.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    /// <summary>
    /// The SoundEffectModule Component provides the ability to play a SoundCue along with an effect.
    /// </summary>
    [ClassComment("The SoundEffectModule Component provides the ability to play a SoundCue along with an effect.")]
    [AddComponentMenu("Renvefen/Effects/Sound Effect Module")]
    public sealed class SoundEffectModule : AbstractEffectModule
    {
        [Tooltip("A reference to a SoundCue asset.")]
        [SerializeField] SoundCue m_SoundCue = null;

        SoundHandle m_Handle;

        public override void InitializeEffect(ref InitializeArgs args)
        {
            args.playOrder = CallOrder.Late;
            args.stopOrder = CallOrder.Normal;
        }

        public override void PlayEffect()
        {
            // Each play acquires a new handle and overwrites the one from the previous play.
            m_Handle = SoundManager.Acquire(m_SoundCue, Vector3.zero);
            m_Handle.SetParent(effectRoot.transform, false);
            m_Handle.Play();
        }

        public override void StopEffect()
        {
            // Detaching keeps the sound where it is if the effect root is later moved or reused.
            m_Handle.SetParent(null, true);
            if (m_Handle.isLoop == true)
            {
                m_Handle.Stop(SoundStopMode.AsAuthored);
            }
        }

        protected override void OnVerify(VerifyArgs args)
        {
           
        }
    }
}
