/*
 * Assigns a value through a ref only when it differs from the current one, and returns true
 * exactly when it was replaced.
 */
using UnityEngine;

namespace UiParticles
{
    /// <summary>
    /// Utility class containing helper methods for setting properties.
    /// </summary>
    internal static class SetPropertyUtility
    {
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            // Compares each channel exactly, so any float difference counts as a change.
            if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a)
                return false;
            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (currentValue.Equals(newValue))
                return false;
            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            // Two nulls count as equal; otherwise Equals decides, which is reference equality
            // unless the type overrides it.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return false;
            currentValue = newValue;
            return true;
        }
    }
}
