/*
 * An Exception subtype whose only constructor takes no message, so it keeps the base default.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Exceptions
{
    public class ICloudNotEnabledException : Exception
    {
        public ICloudNotEnabledException() : base()
        {
        }
    }
}
