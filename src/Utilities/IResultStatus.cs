/*
 * Describes a result that reports a ResultStatus.Status value and exposes an Owner object.
 */
namespace AlriLin.Utilities {
	public interface IResultStatus {

		ResultStatus.Status GetStatus();

		object Owner { get; }
	}
}
