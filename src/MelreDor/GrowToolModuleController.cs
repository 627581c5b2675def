using UnityEngine;
using NorvoRa;

namespace MelreDor {
	/// <summary>
	/// Unknown is the default, the first value.
	/// </summary>
	public enum ServiceMode {
		Unknown,
		Local,
		Debug,
		Release,
	}
	
	/// <summary>
	/// Unknown comes first as the default, before loading starts.
	/// </summary>
	public enum ParentsState {
		Unknown,
		Loading,
		Complete,
		Error,
	}
	
	public enum PromoState {
		Unknown,
		Loading,
		Complete,
		Error,
	}
	
	/// <summary>
	/// Unknown is the default, the first value.
	/// </summary>
	public enum ServiceState {
		Unknown,
		Loading,
		Complete,
		Error,
	}
}
