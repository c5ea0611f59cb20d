/*
 * Holds a decrease amount paired with an integer sign.
 */
namespace VELLETO {

	public class AddSpeed {

		public float decrease;
		public int sign;

		public AddSpeed(float decrease, int sign) {
			this.decrease = decrease;
			this.sign = sign;
		}
	}
}
