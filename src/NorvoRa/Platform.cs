/*
 * Enumerates the target platforms the app distinguishes, with Unknown as the zero value.
 */
namespace NorvoRa {
	public enum Platform {
		Unknown,
		iOS,
		GooglePlay,
		Kindle,
		KindleFreeTime,
		AmazonTeal,
		SmartEducation,
		Leapfrog,
		Putao,
		Thales,
		WindowsStore,
		WindowsPhone,
		Bemobi,
		Fingerprint,
		Ziosk
	}
}
