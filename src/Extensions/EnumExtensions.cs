/*
 * Reflection helpers on enum values: one reads an attribute from a member's field, the other looks
 * up a localized name by convention.
 */
using System;
using System.Reflection;
using CyreDor.Resources;

namespace CyreDor.Extensions
{
    public static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            // The field is found by the value's name, so an undefined value finds no field and the
            // call then throws.
            return value.GetType().GetField(value.ToString()).GetCustomAttribute<T>();
        }

        /// <summary>
        /// The Strings resource named "{EnumType}_{Member}", else the member's name.
        /// </summary>
        public static string DisplayName(this Enum value)
        {
            // For example, Bedroom.Two looks up "Bedroom_Two". A missing resource returns null,
            // and the member name is shown instead.
            return Strings.ResourceManager.GetString($"{value.GetType().Name}_{value}", Strings.Culture) ?? value.ToString();
        }
    }
}
