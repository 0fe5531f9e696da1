using UnityEngine;

namespace LandingSimulation.Vehicles.Aeroplane
{
	// The engine sound of the landing simulator's plane. FlightInfo switches it off and on
	// (enabled) when the game is paused; the sound itself comes from the plane's AudioSources.
	public class AeroplaneAudio : MonoBehaviour
	{
	}
}
