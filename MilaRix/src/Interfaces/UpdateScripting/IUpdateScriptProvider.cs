using System;
using System.Collections.Generic;

namespace MilaRix.Interfaces.UpdateScripting
{
    public interface IUpdateScriptProvider
    {
        /// <summary>
        /// Scripts created after the given date that run before the schema update.
        /// </summary>
        IList<IUpdateScript> GetPreUpdateScripts(DateTime createdDate);

        /// <summary>
        /// Scripts created after the given date that run after the schema update.
        /// </summary>
        IList<IUpdateScript> GetUpdateScripts(DateTime createdDate);
    }
}
