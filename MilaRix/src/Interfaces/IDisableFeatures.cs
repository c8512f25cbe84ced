/*
 * Two read-only switches that turn off customization and password resets.
 */
using System;

namespace MilaRix.Interfaces
{
    public interface IDisableFeatures
    {
        Boolean DisableCustomization { get; }

        Boolean DisableResetPassword { get; }
    }
}
