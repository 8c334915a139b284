using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALLAFEN.Intranet.App.Utils
{
    public class EnumUtility
    {
        /// <summary>
        /// Returns a dictionary of T where key is the value of the Type.ToString() method.
        /// </summary>
        public static Dictionary<string, T> ToDictionary<T>() where T : struct
        {
            // Keys are the enum member names as produced by ToString().
            return ToDictionary<T>(value => value.ToString());
        }

        /// <summary>
        /// Returns an array of enum values defined in T.
        /// </summary>
        public static T[] ToArray<T>() where T : struct
        {
            // Members that share a numeric value appear once per name, so the array can hold
            // repeated values.
            return Enum.GetValues(typeof (T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Returns the first element of T where the string representation of T matches name parameter.
        /// </summary>
        public static T FirstOrDefault<T>(string name) where T : struct
        {
            // The match is exact and case-sensitive.
            return FirstOrDefault<T>(name, o => o.ToString());
        }

        /// <summary>
        /// Returns the first element of T where the custom string representation of T matches name parameter.
        /// </summary>
        public static T FirstOrDefault<T>(string name, Func<T,string> toString) where T : struct
        {
            // If nothing matches, the result is default(T), the zero value, even when no member is
            // defined as zero.
            return ToArray<T>().FirstOrDefault(o => toString(o) == name);
        }

        /// <summary>
        /// Returns a dictionary of T where key is a custom string representation of T.
        /// </summary>
        public static Dictionary<string, T> ToDictionary<T>(Func<T, string> toString) where T : struct
        {
            // Add throws ArgumentException when two members produce the same key, for example two
            // names aliasing one value that both print the same name.
            var d = new Dictionary<string, T>();

            foreach (var t in Enum.GetValues(typeof(T)).Cast<T>())
            {
                d.Add(toString(t), t);
            }

            return d;
        }
    }
}
