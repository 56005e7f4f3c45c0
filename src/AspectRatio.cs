/*
 * Reduces a width and height to an aspect ratio in lowest form by finding the smallest whole
 * multiplier count for which (x / y) × count, rounded to two decimals, is a whole number. It
 * returns that ratio as a Vector2 of (numerator, denominator). The debug overloads also log the
 * result and the resolution.
 */
using System;
using UnityEngine;

public static class AspectRatio 
{
	public static Vector2 GetAspectRatio(int x, int y) {
		// y must be nonzero. A zero y makes the ratio infinite or NaN, and the exit test below
		// never succeeds.
		float ratio = (float)x/(float)y;
		int count = 0;

		// Trace for 1920x1080: the ratio is 1.7777. Counts 1 to 8 give non-integers such as 1.78
		// or 14.22. At count 9, 16.00 equals 16, so the result is (16, 9). For 1024x768, the loop
		// stops at count 3 with (4, 3).
		while(true){
			count++;
			if(Math.Round(ratio*count,2) == Mathf.RoundToInt(ratio*count)){
				break;
			}
		}

		return new Vector2( (float)Math.Round(ratio*count, 2), count);
	}

	public static Vector2 GetAspectRatio(Vector2 xy) {
		float ratio = xy.x/xy.y;
		int count = 0;
		
		while(true){
			count++;
			if(Math.Round(ratio*count,2) == Mathf.RoundToInt(ratio*count)){
				break;
			}
		}
		
		return new Vector2( (float)Math.Round(ratio*count, 2), count);
	}

	public static Vector2 GetAspectRatio(int x, int y, bool debug) {
		float ratio = (float)x/(float)y;
		int count = 0;
		
		while(true){
			count++;
			if(Math.Round(ratio*count,2) == Mathf.RoundToInt(ratio*count)){
				break;
			}
		}
		
		if(debug){
			// This logs ratio*count before rounding, so the printed numerator can show float noise
			// that the returned value rounds away.
			Debug.Log("Aspect ratio is " + ratio*count + ":" + count + " (Resolution: " + x + "x" + y + ")");
		}
		
		return new Vector2( (float)Math.Round(ratio*count, 2), count);
	}

	public static Vector2 GetAspectRatio(Vector2 xy, bool debug) {
		float ratio = xy.x/xy.y;

		int count = 0;
		
		while(true){
			count++;
			if(Math.Round(ratio*count,2) == Mathf.RoundToInt(ratio*count)){
				break;
			}
		}
		
		if(debug){
			Debug.Log("Aspect ratio is " + ratio*count + ":" + count + " (Resolution: " + xy.x + "x" + xy.y + ")");
		}

		return new Vector2( (float)Math.Round(ratio*count, 2), count);
	}
}
