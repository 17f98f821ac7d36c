/*
 * Holds a start value, bounds and step without behaviour; the constructor takes max before min.
 */
using UnityEngine;

public class IncrementingNumber {
	public float Start, Max, Min, Step;

	public IncrementingNumber(float start, float max, float min, float step) {
		Start = start;
		Max = max;
		Min = min;
		Step = step;
	}
}
