/*
 * Collects verification settings and messages: target platform flags, output options, and separate
 * lists for errors, warnings and logs. Message orders entries by target path, then type, then
 * text, so sorted lists group by object. The Assert, Error, Warning, Log and LogSummary methods
 * are marked Conditional on UNITY_EDITOR. The compiler drops their calls, including the evaluation
 * of the arguments, when that symbol is not defined.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Renvefen.Framework
{
    public class VerifyArgs
    {
        public class Message: IComparable<Message>
        {
            public string text = string.Empty;
            public string targetType = string.Empty;
            public string targetPath = string.Empty;

            /// <summary>
            /// A null other returns -1, so this message sorts before null. Ties on path fall back
            /// to type, then to text.
            /// </summary>
            public int CompareTo(VerifyArgs.Message other)
            {
                if (other == null)
                    return -1;

                int result = this.targetPath.CompareTo(other.targetPath);
                if (result != 0)
                    return result;

                result = this.targetType.CompareTo(other.targetType);
                if (result != 0)
                    return result;

                return this.text.CompareTo(other.text);
            }

            /// <summary>
            /// The args parameter is not used; the stored text is returned as is.
            /// </summary>
            public string FormatString(VerifyArgs args = null)
            {
                return this.text;
            }

            public override string ToString()
            {
                return FormatString(null);
            }

            public static explicit operator string(VerifyArgs.Message m)
            {
                return m.FormatString();
            }
        }

        public bool isSceneObject = false;
        public bool useConsole = false;
        public bool addPath = false;
        public bool fromInspector = false;
        public bool addTypeName = true;
        /// <summary>
        /// Flags combined by bitwise OR, tested by ContainsPlatform.
        /// </summary>
        public EVerifyPlatforms platforms = EVerifyPlatforms.Desktop | EVerifyPlatforms.NintendoSwitch;
        public List<Message> errors = new List<Message>();
        public List<Message> warnings = new List<Message>();
        public List<Message> logs = new List<Message>();


        public VerifyArgs()
        {
        }

        /// <summary>
        /// True if any flag in mask is also set here: a mask mixing one set flag and one unset flag
        /// still returns true.
        /// </summary>
        public bool ContainsPlatform(EVerifyPlatforms mask)
        {
            return ((this.platforms & mask) != 0);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertFileExists(Object context, string filePath, string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertRequireComponent<T>(Object context, GameObject gameObject, string format, params object[] args) where T : Component
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertRequireComponentInChildren<T>(Object context, GameObject gameObject, string format, params object[] args) where T : class
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertRequireComponentInParent<T>(Object context, GameObject gameObject, string format, params object[] args) where T : class
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertAssetGUID(Object context, string assetGUID, string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertSceneName(Object context, string sceneName, string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertSceneReference(Object context, SceneReference sceneRef, string format, params object[] args)
        {
        }

        
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertAnimatorState(Object context, Animator animator, RuntimeAnimatorController runtimeController, string stateName, string layerName = "Base Layer")
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertAnimatorLayer(Object context, Animator animator, RuntimeAnimatorController runtimeController, string layerName)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertAnimatorParameter(Object context, Animator animator, RuntimeAnimatorController runtimeController, string parameterName, AnimatorControllerParameterType parameterType)
        {
        }

        
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertUnityEvent(Object context, UnityEvent e)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void LogSummary(float duration, string what = "Verify")
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void Error(object context, string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void Warning(object context, string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void Log(object context, string format, params object[] args)
        {
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void Assert(object context, bool condition, string format, params object[] args)
        {
             
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void AssertWarning(object context, bool condition, string format, params object[] args)
        {
        }




        private string GetPath(object context)
        {
            return string.Empty;
        }

        private Message CreateMessage(object context, string format, params object[] args)
        {
            // Only the text is filled, through String.Format, which throws FormatException if the
            // format refers to more arguments than were passed. Path and type keep their defaults.
            return new Message()
            {
                text = String.Format(format, args)
            };
        }

        public object FindMonoScriptOfType(Type type)
        {
            return null;
        }

        private object ProcessContext(object context)
        {
           return context;
        }

        private Object FindPingableContext(object context)
        {
            return null;
        }
    }
}
