/*
 * Service modes Local, Debug and Release, with Unknown as the zero default.
 */
using UnityEngine;
using NorvoRa;

namespace MelreDor {
	public enum ServiceMode {
		Unknown,
		Local,
		Debug,
		Release,
	}
}
