/*
 * Reads an enum member's Display description by reflection, and returns the member name when no
 * DisplayAttribute is present.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    public class EnumUtility
    {
        public static string GetDescription(Enum value)
        {
            // Needs a declared member: (Page)99 prints "99", which matches no field.
            var da = (DisplayAttribute)value.GetType().GetRuntimeField(value.ToString())
              .GetCustomAttributes(typeof(DisplayAttribute), false).SingleOrDefault();

            return da != null ? da.Description : value.ToString();
        }
    }
}
