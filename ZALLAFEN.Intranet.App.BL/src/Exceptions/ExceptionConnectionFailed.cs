/*
 * An Exception subtype that callers can catch by its own type, built with the default message or a
 * given one.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Exceptions {
    /// <summary>
    /// Excepció de conexió
    /// </summary>
    public class ExceptionConnectionFailed : Exception {
        public ExceptionConnectionFailed() {
        }

        public ExceptionConnectionFailed(string message) : base(message) {
        }
    }
}
