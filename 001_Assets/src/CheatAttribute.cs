/*
 * Declares the Cheat attribute, whose properties carry a display name, a category and numeric
 * ranges and steps, and keeps a process-wide list of types registered as cheats.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Renvefen.Framework
{
    //  Cheat Attribute
    //
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false)]
    public class CheatAttribute : Attribute
    {
        /// <summary>
        /// Defaults are floats from 0 to 1 in steps of 0.1 and ints from 0 to 100 in steps of 10;
        /// category stays null unless set.
        /// </summary>
        public CheatAttribute(string displayName)
        {
            this.displayName = displayName;
            minFloat = 0.0f;
            maxFloat = 1.0f;
            incrementFloat = 0.1f;
            minInt = 0;
            maxInt = 100;
            incrementInt = 10;
        }

        public float minFloat { get; set; }
        public float maxFloat { get; set; }
        public float incrementFloat { get; set; }
        public int minInt { get; set; }
        public int maxInt { get; set; }
        public int incrementInt { get; set; }
        public string displayName { get; protected set; }
        public string category { get; set; }
    }

    //  CheatUtility
    //
    public static class CheatUtility
    {
        /// <summary>
        /// A type already in the list is rejected with a logged error, and the list is left
        /// unchanged.
        /// </summary>
        public static void Register(Type t)
        {
            if (s_RegisteredTypes.Contains(t))
            {
                Dbg.Error(t, "Type {0} has already been registered as a Cheat", t);
                return;
            }

            s_RegisteredTypes.Add(t);
        }

        /// <summary>
        /// Returns the backing list itself, so callers see later registrations and can change it.
        /// </summary>
        public static List<Type> registeredTypes
        {
            get { return s_RegisteredTypes; }
        }

        //  Private
        //
        private static List<Type> s_RegisteredTypes = new List<Type>();
    }
}
