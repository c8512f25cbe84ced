using System;
using DevExpress.Xpo;

namespace MilaRix.Interfaces.UpdateScripting
{
    public interface IUpdateScript
    {
        String UpdateID { get; }

        String UpdateDescription { get; }

        DateTime CreatedDate { get; }

        /// <summary>
        /// Returns null or an empty string when the script succeeded, else the message to log.
        /// </summary>
        String Run(Session session);
    }
}
