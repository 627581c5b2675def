/*
 * Lists the lifecycle and visibility states a controller can report, starting from Unknown.
 */
using UnityEngine;
using NorvoRa;
using MelreDor;

namespace MelreDor {
	public enum ControllerState {
		Unknown,
		Starting,
		Started,
		Visible,
		SansPromoVisible,
		Hidden,
	}
}
