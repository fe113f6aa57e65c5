/*
 * Small general helpers. They run several actions so that one failure does not stop the rest, give
 * enum values their names and collect the tagged descendants of a Transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HamsterZombies.Utils
{
    public static class Tools
    {
        /// <summary>
        /// Each exception is logged and the loop moves on, so every action gets its turn.
        /// </summary>
        public static void TryCatchSequence(params Action[] actions)
        {
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        
        /// <summary>
        /// Throws ArgumentException when T is a struct that is not an enum. For a value with no
        /// defined name, Enum.GetName returns null.
        /// </summary>
        public static string Readable<T>(this T type) where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException(@"T must be an enumerated type");
            }

            return Enum.GetName(typeof(T), type);
        }
        
        /// <summary>
        /// Works depth-first, adding each matching child before its own descendants. The parent
        /// itself is never checked, and matches are appended to the given list.
        /// </summary>
        public static void GetChildObject (Transform parent, string _tag, List<GameObject> resultList ) {
            for ( int i = 0; i < parent.childCount; i ++ ) {

                var child = parent.GetChild(i);
                if ( child.tag == _tag ) {
                    resultList.Add( child.gameObject );
                }

                if ( child.childCount > 0 ) {
                    GetChildObject ( child, _tag, resultList );
                }
            }
        }
    }
}
