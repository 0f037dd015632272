/*
 * Three outcomes a SWorker operation can report: success, not available, or error.
 */
namespace SWorker {
	public enum SocialWorkerResult {
		Success,
		NotAvailable,
		Error
	}
}
