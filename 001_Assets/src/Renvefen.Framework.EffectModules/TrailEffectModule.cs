namespace Renvefen.Framework
{
    using UnityEngine;

    [AddComponentMenu("Renvefen/Effects/Trail Effect Module")]
    [ClassComment("Pretty much the single purpose of the TrailEffectModule is to make sure the TrailRenderer is empty when the effect starts." +
        "\nSince effects are pooled, the TrailRenderer would contain what was it renderered with the previous effect." +
        "\nTo avoid this from happening, we clear the TrailRenderer at specific events.")]
    public sealed class TrailEffectModule : AbstractEffectModule
    {
        TrailRenderer m_Trail;

        public TrailEffectModule()
        {
        }

        /// <summary>
        /// Needs a TrailRenderer on the same GameObject. Without one, GetComponent returns null and
        /// the next line throws.
        /// </summary>
        public override void InitializeEffect(ref InitializeArgs args)
        {
            m_Trail = GetComponent<TrailRenderer>();

            //
            // m_Trail shall not be self-destructing
            // It is being managed by the pooling mechanism and would otherwise erros
            // getting muted and destroyed at the same time.
            //
            m_Trail.autodestruct = false;
            // Mute the trail at late, to allow any sound to be stopped before :-)
            args.playOrder = CallOrder.VeryLate;
        }

        /// <summary>
        /// Clearing on both play and reset removes the segments left over from this pooled
        /// instance's previous use.
        /// </summary>
        public override void PlayEffect()
        {
            m_Trail.Clear();
        }

        public override void ResetEffect()
        {
            m_Trail.Clear();
        }

        protected override void OnVerify(VerifyArgs args)
        {
        }
    }
}
