using System;

namespace MilaRix.Utils
{
    /// <summary>
    /// Returns true to ignore a conflict found for the given type.
    /// </summary>
    public delegate bool ConflictCheckerHelper(Type type);
}
