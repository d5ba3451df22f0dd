/*
 * Provides a single static Set method that receives a TimeScale object.
 */
using UnityEngine;

public static class TimeScaler {
    public static void Set(TimeScale timeScale) {
	}
}
