/*
 * Lets an object be marked active or inactive and announce each change.
 */
using System;

namespace CyreDor.Behaviors.LazyLoading
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
