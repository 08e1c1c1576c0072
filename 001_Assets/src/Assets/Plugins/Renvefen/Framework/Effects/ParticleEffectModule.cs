using UnityEngine;
using UnityEngine.Rendering;

namespace Renvefen.Framework
{
    /// <summary>
    /// The ParticleEffectModule is repsonsible to call Play and Stop on every ParticleSystem that exist on this GameObject,
    /// or GameObject's underneath this one.
    /// 
    /// There is nothing further to configure here, just make sure add this Component to any effect that contains a ParticleSystem.
    /// </summary>
    [ClassComment("The ParticleEffectModule is repsonsible to call Play and Stop on every ParticleSystem that exist on this GameObject, or GameObject's underneath this one. There is nothing further to configure here, just make sure add this Component to any effect that contains a ParticleSystem.")]
    [AddComponentMenu("Renvefen/Effects/Particle Effect Module")]
    public sealed class ParticleEffectModule : AbstractEffectModule
    {
        ParticleSystem[] m_ParticleSystems;

        /// <summary>
        /// Only play and stop calls are used. The update orders stay None, so this module is in
        /// neither update list.
        /// </summary>
        public override void InitializeEffect(ref InitializeArgs args)
        {
            args.playOrder = CallOrder.VeryLate;
            args.stopOrder = CallOrder.Early;

            // Collected once. Systems inactive at that moment are not included, and systems
            // destroyed later are skipped by the null checks.
            m_ParticleSystems = GetComponentsInChildren<ParticleSystem>(false);
        }

        public override void PlayEffect()
        {
            for (int i = 0, n = m_ParticleSystems.Length; i < n; i++)
            {
                var ps = m_ParticleSystems[i];
                if (ps != null)
                {
                    // withChildren is false because every child system is already in the array, so
                    // each one plays exactly once.
                    ps.Play(false);
                }
            }
        }

        public override void StopEffect()
        {
            for (int i = 0, n = m_ParticleSystems.Length; i < n; i++)
            {
                var ps = m_ParticleSystems[i];
                if (ps != null)
                {
                    // StopEmitting lets existing particles live on while the root counts down its
                    // stop duration.
                    ps.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                }
            }
        }

        protected override void OnVerify(VerifyArgs args)
        {
           
        }
    }
}
