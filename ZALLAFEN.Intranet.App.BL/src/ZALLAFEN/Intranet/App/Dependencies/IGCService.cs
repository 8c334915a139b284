/*
 * Contract with a single parameterless void method, GC.
 */
using System;

namespace ZALLAFEN.Intranet.App.Dependencies
{
    public interface IGCService
    {
        void GC();
    }
}
