/*
 * Four load states for the services; Unknown is the zero default value.
 */
namespace MelreDor {
	public enum ServiceState {
		Unknown,
		Loading,
		Complete,
		Error,
	}
}
