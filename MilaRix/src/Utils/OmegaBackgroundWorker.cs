using System;
using System.ComponentModel;

namespace MilaRix.Utils
{
    /// <summary>
    /// A background worker that carries the texts of its status-bar indicator and the exception
    /// its work ended with.
    /// </summary>
    public class OmegaBackgroundWorker : BackgroundWorker
    {
        public String StatusMessage { get; set; }

        public String CompletionMessage { get; set; }

        public Exception Exception { get; set; }
    }
}
