/*
 * Attribute carrying one string, set once through its constructor, for tagging members with an API
 * value.
 */
using System;

namespace CyreDor.Models.Enums.Attributes
{
    public class ApiValueAttribute : Attribute
    {
        public ApiValueAttribute(string value)
        {
            ApiValue = value;
        }
        public string ApiValue { get; private set; }
    }
}
