using System;
using System.Drawing;

namespace MilaRix.Interfaces
{
    /// <summary>
    /// Implemented by classes that keep a scanned or captured document for an owner object.
    /// </summary>
    public interface ISupportDocumentScanning
    {
        void AttachInfo(String fileName, Image image, String source, Object owner);
    }
}
