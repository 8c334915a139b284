/*
 * Defines two enums: one with two company choices and one with three deployment environments.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    public enum Company
    {
        ZALLAFEN,
        Raltarel
    }

    public enum Environment
    {
        PRO,
        PRE,
        DEV
    }
}
