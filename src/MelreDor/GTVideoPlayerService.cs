using UnityEngine;
using NorvoRa;
using MelreDor;

namespace MelreDor {
	/// <summary>
	/// Unknown is the default, the first value.
	/// </summary>
	public enum ControllerState {
		Unknown,
		Starting,
		Started,
		Visible,
		SansPromoVisible,
		Hidden,
	}
	
	/// <summary>
	/// Explicit values start at 1, so the default 0 matches no member.
	/// </summary>
	public enum VideoAspectMode {
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}
}
