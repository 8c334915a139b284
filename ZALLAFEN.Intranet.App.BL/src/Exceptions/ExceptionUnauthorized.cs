using System;

namespace ZALLAFEN.Intranet.App.BL.Exceptions {
	/// <summary>
	/// Excepció de no estas authoritzat a un mètode
	/// </summary>
	public class ExceptionUnauthorized : Exception {
		/// <summary>
		/// No message is set here, so the base Exception default text applies.
		/// </summary>
		public ExceptionUnauthorized() {
		}

		/// <summary>
		/// The message is passed unchanged to the base Exception.
		/// </summary>
		public ExceptionUnauthorized(string message) : base(message) {
		}
	}
}
