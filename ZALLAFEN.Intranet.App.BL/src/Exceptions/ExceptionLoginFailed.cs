using System;

namespace ZALLAFEN.Intranet.App.BL.Exceptions {
    /// <summary>
    /// Excepció de login incorrecte
    /// </summary>
    public class ExceptionLoginFailed : Exception {
        /// <summary>
        /// No message is set here, so the base Exception default text applies.
        /// </summary>
        public ExceptionLoginFailed() {
        }

        /// <summary>
        /// The message is passed to the base Exception; the user-facing text lives in Messages.
        /// </summary>
        public ExceptionLoginFailed(string message) : base(message) {
        }
    }
}
