/*
 * Contract exposing the app version string and an Exit method.
 */
using System;

namespace ZALLAFEN.Intranet.App.Dependencies
{
    public interface IAppService
    {
        string Version { get; }
        void Exit();
    }
}
