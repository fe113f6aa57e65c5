/*
 * Extension helpers: Compact shortens a large count to a short number with a magnitude suffix, and
 * ForEachNotNull runs an action on each non-null slot of an EnumArray.
 */
using HamsterZombies.Hamsters;
using System;
using UnityEngine;

namespace HamsterZombies.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Tests thresholds from 10^15 downward, dividing by 1000 each time, and formats with the
        /// first one the value reaches. For example, 1,234,567 reaches 10^6, so it becomes 1.234567
        /// and is printed as "1.2m". Values under 1000 print in full.
        /// </summary>
        public static string Compact(this ulong value)
        {
            ulong unit = 1000000000000000;
            if (value >= unit)
                return string.Format("{0:###.#}q", (float)value / unit);
            unit /= 1000;
            if (value >= unit)
                return string.Format("{0:###.#}t", (float)value / unit);
            unit /= 1000;
            if (value >= unit)
                return string.Format("{0:###.#}b", (float)value / unit);
            unit /= 1000;
            if (value >= unit)
                return string.Format("{0:###.#}m", (float)value / unit);
            unit /= 1000;
            if (value >= unit)
                return string.Format("{0:###.#}k", (float)value / unit);
            else
                return value.ToString();
        }

        /// <summary>
        /// Walks indexes 0 to data.Count - 1 of the backing Array and skips null entries, so slots
        /// that were never assigned are not passed to the action.
        /// </summary>
        public static void ForEachNotNull<T,E>( this EnumArray<T,E> data , Action<T> action) where E : struct, IConvertible
        {
            for (var i = 0; i < data.Count; i++)
            {
                var arrayField = data.Array[i];
                if (arrayField != null)
                    action(arrayField);
            }
        }

    }
}
