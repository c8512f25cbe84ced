/*
 * Declares the contracts a client sees for installing, running and uninstalling programs through
 * the background service.
 */
using System;
using System.Diagnostics;

namespace OmegaRemote.IPC
{
    /// <summary>
    /// The instance a client sees
    /// </summary>
    public interface IServiceInstaller
    {
        string Install(string path, string hash);
        void RunProgram(string path, Process process);
    }

    public interface IServiceUninstaller 
    {
        bool Uninstall(String path, String hash);
    }
}
