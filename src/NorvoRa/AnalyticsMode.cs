/*
 * Selects the analytics mode: unknown, debug or release.
 */
using UnityEngine;

namespace NorvoRa {
	public enum AnalyticsMode {
		Unknown,
		Debug,
		Release,
	}
}
