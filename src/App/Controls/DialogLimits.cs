/*
 * Declares one compile-time integer constant, 123, for the dialog controls.
 */
namespace App.Controls {
	internal class DialogLimits {
		public const int Limit = 123;
	}
}
