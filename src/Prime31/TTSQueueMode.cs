/*
 * Flush is 0 and Add is 1, so default(TTSQueueMode) is Flush.
 */
namespace Prime31 {

	public enum TTSQueueMode {
		Flush,
		Add,
	}

}
