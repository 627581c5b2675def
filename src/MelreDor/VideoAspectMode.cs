/*
 * Movie aspect modes numbered from 1, so the zero default names none of them.
 */
namespace MelreDor {
	public enum VideoAspectMode {
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}
}
