/*
 * Runs a delegate after a delay through a coroutine started on the given behaviour, waiting with
 * WaitForSecondsRealtime so the wait ignores time scaling.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions {
	//Because Invoke doesn't handle timeScale 0f
	public static void Invoke(this MonoBehaviour monoBehaviour, Action methodDelegate, float time) {
		monoBehaviour.StartCoroutine(ExecuteAction(methodDelegate, time));
	}

	static IEnumerator ExecuteAction(Action method, float delay) {
		yield return new WaitForSecondsRealtime(delay);
		method();
	}
}
