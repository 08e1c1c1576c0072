/*
 * Base class for the components under an EffectRoot that do the actual work of an effect. The root
 * calls InitializeEffect once per module, and the module writes into the args which lifecycle
 * calls it wants and in what order. After that the root forwards play, stop, update, late-update
 * and reset to it. The lifecycle methods do nothing by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renvefen.Framework
{
    public abstract class AbstractEffectModule : MonoBehaviour, IVerify
    {
        /// <summary>
        /// A reference to the 'EffectRoot' that owns this module.
        /// </summary>
        public EffectRoot effectRoot { get; internal set; }

        /// <summary>
        /// EffectRoot builds each sorting key as hierarchyDepth*1000 plus this value and calls
        /// modules in ascending key order. At equal depth a lower value is called first, e.g.
        /// VeryLate (100) before VeryEarly (500), and depth always dominates because the values
        /// stay below 1000. None leaves the module out of that call list.
        /// </summary>
        public enum CallOrder
        {
            None = 0,

            VeryLate = 100,
            Late = 200,
            Normal = 300,
            Early = 400,
            VeryEarly = 500,
        }

        public struct InitializeArgs
        {
            /// <summary>
            /// A freshly created InitializeArgs has every order set to None, so a module that sets
            /// nothing receives no play, stop, update or late-update calls.
            /// </summary>
            public CallOrder playOrder;
            public CallOrder stopOrder;
            public CallOrder updateOrder;
            public CallOrder lateUpdateOrder;

            /// <summary>
            /// This is the root's list of modules that have not been initialized yet. It is
            /// processed from the end, and any entry a module removes here is never initialized or
            /// called by the root.
            /// </summary>
            public List<AbstractEffectModule> remainingModules;
        }

        public abstract void InitializeEffect(ref InitializeArgs args);

        public virtual void PlayEffect() { }

        public virtual void StopEffect() { }

        public virtual void UpdateEffect() { }

        public virtual void LateUpdateEffect() { }

        public virtual void ResetEffect() { }

        protected virtual void OnVerify(VerifyArgs args) { }

        public void Verify(VerifyArgs args)
        {
           
        }
    }
}
