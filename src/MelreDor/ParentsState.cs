/*
 * Four load states for the for-parents section; Unknown is the zero default.
 */
namespace MelreDor {
	public enum ParentsState {
		Unknown,
		Loading,
		Complete,
		Error,
	}
}
