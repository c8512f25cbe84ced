/*
 * Carries one update script for the server: its identifier, the time it was added, its text, a
 * description and an integer Order. It only holds data and checks none of its properties.
 */
using System;
using DevExpress.Xpo;

namespace OmegaConfigurationServerUtils.Models
{
    /// <summary>
    /// Provides data for updates to the server :)
    /// </summary>
    public class UpdateScriptData
    {

        public string ScriptID
        {
            get;
            set;
        }
        public DateTime DateAdded
        {
            get;
            set;
        }
        public string ScriptContent
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public int Order
        {
            get;
            set;
        }

    }

}
