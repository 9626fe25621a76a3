/*
 * Schedules bother activations for the room. Each Update counts down a timer; on expiry it
 * activates the chosen Bother with its sound override and picks the next one. Picks come first
 * from predefinedBotherings in order, each with its own delay and audio. Once that list is used up
 * the mode turns Random, choosing among the child Bothers with a delay between the min and max and
 * no override.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using System;

/// <summary>
/// Main class for the room cell.
/// Controls Bothers in the room and other room logic
/// </summary>
public class Room : MonoBehaviour {
	// Bothering Modes:
	// Predefined - takes what's specified in the predefinedBotherings list
	// Random - randomly picks the bother out of existing ones
	public enum BotherActiation {
		Predefined = 0,
		Random = 1
	}

	[System.Serializable]
	public class BotheringPreset {
		public Bother bother;
		/// <summary>
		/// Delay in seconds, counted from when this preset is picked.
		/// </summary>
		public float time;
		public AudioClip audio;
	}

	[ReadOnly]
	public BotherActiation botherActivationMode;
	[ReadOnly]
	public float nextBotherActivationIn = -1f;
	[ReadOnly]
	public Bother nextActivatedBother;
	[ReadOnly]
	public AudioClip nextBotherSoundOverload;
	[Space]
	public float nextBotherActivationMin;
	public float nextBotherActivationMax;

	[Header("Initial Bothering Sequence")]
	public List<BotheringPreset> predefinedBotherings;

	// Room context

	private List<Bother> bothers;
	/// <summary>
	/// Only grows, so each preset is used once.
	/// </summary>
	private int predefinedBotherIndex;

	private void Awake() {
		// Collected once, so Bothers added later are never picked at random.
		bothers = GetComponentsInChildren<Bother>().ToList();
	}

	private void Start() {
		PickNextBother();
	}

	private void Update() {
		// Any overshoot below zero is dropped when the next delay is assigned.
		nextBotherActivationIn -= Time.deltaTime;
		if (nextBotherActivationIn <= 0) {
			nextActivatedBother.Activate(nextBotherSoundOverload);
			PickNextBother();
		}
	}

	private void PickNextBother() {
		// The switch to Random is permanent; an empty preset list goes Random on the first pick.
		if (botherActivationMode == BotherActiation.Predefined && predefinedBotherIndex >= predefinedBotherings.Count) {
			botherActivationMode = BotherActiation.Random;
		}

		switch (botherActivationMode) {
			case BotherActiation.Predefined:
				nextActivatedBother = predefinedBotherings[predefinedBotherIndex].bother;
				nextBotherActivationIn = predefinedBotherings[predefinedBotherIndex].time;
				nextBotherSoundOverload = predefinedBotherings[predefinedBotherIndex].audio;
				predefinedBotherIndex++;
				break;
			case BotherActiation.Random:
				nextActivatedBother = bothers.Random();
				// The float Range includes both bounds, so min 3 and max 8 give any delay from 3
				// to 8 seconds.
				nextBotherActivationIn = UnityEngine.Random.Range(nextBotherActivationMin, nextBotherActivationMax);
				// Clears an override left by the last preset.
				nextBotherSoundOverload = null;
				break;
		}
	}
}
