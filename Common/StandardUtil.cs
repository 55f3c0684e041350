using System;

namespace Common
{
    public static class StandardUtil
    {
        /// <summary>
        /// The names in value order; each call hands out the same string instances.
        /// </summary>
        public static string[] EnumToStrings<T>() where T : struct, Enum {
            return Enum.GetNames<T>();
        }

        public static T StringToEnum<T>(string value) where T : struct, Enum {
            return Enum.Parse<T>(value);
        }
    }
}
