/*
 * Four load states for cross-promotion; Unknown, the first, is the zero default.
 */
namespace MelreDor {
	public enum PromoState {
		Unknown,
		Loading,
		Complete,
		Error,
	}
}
